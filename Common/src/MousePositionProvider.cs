/*
 * Reads the mouse cursor position through the Win32 GetCursorPos call and returns it as a WPF
 * Point in screen coordinates.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;

namespace Common
{
    public static class MousePositionProvider
    {
        /// <summary>
        /// Sequential layout matches the native POINT of two 32-bit ints, so the call can fill this
        /// struct directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NativePoint
        {
            public int X;
            public int Y;
        }

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out NativePoint point);

        /// <summary>
        /// The cursor position in screen pixels, independent of any window.
        /// </summary>
        public static Point GetMousePositionOnScreen()
        {
            GetCursorPos(out var point);
            return new Point(point.X, point.Y);
        }
    }
}
