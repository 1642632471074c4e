using System.Windows;

namespace Common
{
    public static class WindowPositionHelper
    {
        /// <summary>
        /// Opens the window with its centre under the mouse.
        /// </summary>
        public static T SetOpenInCenterMouse<T>(this T wnd) where T : Window
        {
            var mouse = MousePositionProvider.GetMousePositionOnScreen();
            wnd.WindowStartupLocation = WindowStartupLocation.Manual;
            wnd.Loaded += (s, e) =>
            {
                wnd.Left = mouse.X - wnd.ActualWidth / 2;
                wnd.Top = mouse.Y - wnd.ActualHeight / 2;
            };
            return wnd;
        }
    }
}
