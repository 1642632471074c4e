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

        /// <summary>
        /// Moves a shown window's centre under the mouse.
        /// </summary>
        public static void MoveCenterToMouse(Window wnd)
        {
            var mouse = MousePositionProvider.GetMousePositionOnScreen();
            wnd.Left = mouse.X - wnd.ActualWidth / 2;
            wnd.Top = mouse.Y - wnd.ActualHeight / 2;
        }

        /// <summary>
        /// Opens the window with its top-left corner at the mouse moved by the offsets, kept
        /// inside the work area.
        /// </summary>
        public static T SetToOpenNearMouseToFitMonitor<T>(this T wnd, double offsetX = 0, double offsetY = 0) where T : Window
        {
            var mouse = MousePositionProvider.GetMousePositionOnScreen();
            wnd.WindowStartupLocation = WindowStartupLocation.Manual;
            wnd.Loaded += (s, e) =>
            {
                var area = SystemParameters.WorkArea;
                wnd.Left = System.Math.Max(area.Left, System.Math.Min(mouse.X + offsetX, area.Right - wnd.ActualWidth));
                wnd.Top = System.Math.Max(area.Top, System.Math.Min(mouse.Y + offsetY, area.Bottom - wnd.ActualHeight));
            };
            return wnd;
        }

        /// <summary>
        /// Lets the window be moved by dragging it with the left mouse anywhere on it, as a window
        /// without a title bar needs.
        /// </summary>
        public static void InitM(this Window wnd)
        {
            wnd.MouseLeftButtonDown += (s, e) => wnd.DragMove();
        }
    }
}
