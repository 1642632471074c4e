using System;
using System.Linq;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Looks through the application's open windows.
    /// </summary>
    public static class AppWindowsHelper
    {
        public static Window FindWindow(Func<Window, bool> predicate)
        {
            return Application.Current?.Windows.OfType<Window>().FirstOrDefault(predicate);
        }

        /// <summary>
        /// The windows are collected first, since closing a window changes the application's
        /// window collection.
        /// </summary>
        public static void CloseWindows(Func<Window, bool> predicate)
        {
            if (Application.Current == null)
                return;

            foreach (var window in Application.Current.Windows.OfType<Window>().Where(predicate).ToList())
                window.Close();
        }
    }
}
