using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// The poker clients' table windows as Windows sees them: found by class and title, measured
    /// in screen pixels.
    /// </summary>
    public static class WinApiHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct NativePoint
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWindow(IntPtr hwnd);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWindowVisible(IntPtr hwnd);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsIconic(IntPtr hwnd);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetClientRect(IntPtr hwnd, out NativeRect rect);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ClientToScreen(IntPtr hwnd, ref NativePoint point);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumChildWindows(IntPtr parent, EnumWindowsProc callback, IntPtr lParam);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hwnd);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hwnd, StringBuilder className, int maxCount);

        /// <summary>
        /// The window's client area in screen pixels; null when there is no such window any more or
        /// it is minimized.
        /// </summary>
        public static Rect? GetClientArea(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero || !IsWindow(hwnd) || IsIconic(hwnd))
                return null;

            var topLeft = new NativePoint();
            if (!GetClientRect(hwnd, out var rect) || !ClientToScreen(hwnd, ref topLeft))
                return null;

            return new Rect(topLeft.X, topLeft.Y, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }

        /// <summary>
        /// The window's title; an empty string for a window without one or that is gone.
        /// </summary>
        public static string GetWindowTitle(IntPtr hwnd)
        {
            var length = GetWindowTextLength(hwnd);
            if (length <= 0)
                return string.Empty;

            var text = new StringBuilder(length + 1);
            GetWindowText(hwnd, text, text.Capacity);
            return text.ToString();
        }

        /// <summary>
        /// The first visible top-level window of the class (any class when null) whose title
        /// matches; IntPtr.Zero when there is none.
        /// </summary>
        public static IntPtr FindTable(Func<string, bool> isTableTitle, string className)
        {
            var result = IntPtr.Zero;
            EnumWindows((hwnd, _) =>
            {
                if (IsTable(hwnd, isTableTitle, className))
                {
                    result = hwnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return result;
        }

        /// <summary>
        /// As FindTable, but the Pacific client also keeps its tables inside its own windows, so
        /// the child windows of every visible top-level window are looked through as well.
        /// </summary>
        public static IntPtr FindTablePacific(Func<string, bool> isTableTitle, string className)
        {
            var result = FindTable(isTableTitle, className);
            if (result != IntPtr.Zero)
                return result;

            EnumWindows((topHwnd, _) =>
            {
                if (!IsWindowVisible(topHwnd))
                    return true;

                EnumChildWindows(topHwnd, (hwnd, __) =>
                {
                    if (IsTable(hwnd, isTableTitle, className))
                    {
                        result = hwnd;
                        return false;
                    }
                    return true;
                }, IntPtr.Zero);
                return result == IntPtr.Zero;
            }, IntPtr.Zero);
            return result;
        }

        private static bool IsTable(IntPtr hwnd, Func<string, bool> isTableTitle, string className)
        {
            if (!IsWindowVisible(hwnd))
                return false;

            if (className != null)
            {
                var windowClass = new StringBuilder(256);
                GetClassName(hwnd, windowClass, windowClass.Capacity);
                if (windowClass.ToString() != className)
                    return false;
            }

            var title = GetWindowTitle(hwnd);
            return title.Length > 0 && isTableTitle(title);
        }
    }
}
