/*
 * Gets the mouse position relative to the main window and converts it to screen coordinates; needs
 * a current application with a main window.
 */
using System.Windows;
using System.Windows.Input;

using Application = System.Windows.Application;

namespace ZenreVex.Common
{
    public class MouseHelper
    {
        public static Point GetMousePositionOnScreen()
        {
            Point point = Mouse.GetPosition(Application.Current.MainWindow);

            return Application.Current.MainWindow.PointToScreen(point);
        }
    }
}
