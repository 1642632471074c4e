using System.Runtime.InteropServices;
using System.Security;
using System.Windows;

namespace ZenreVex.Common
{
    public static class WorkingAreaProvider
    {
        private const uint MonitorDefaultToNearest = 2;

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

        [StructLayout(LayoutKind.Sequential)]
        private struct MonitorInfo
        {
            public int Size;
            public NativeRect Monitor;
            public NativeRect Work;
            public uint Flags;
        }

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out NativePoint point);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        private static extern System.IntPtr MonitorFromPoint(NativePoint point, uint flags);

        [SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMonitorInfo(System.IntPtr monitor, ref MonitorInfo info);

        /// <summary>
        /// The working area (the screen less the taskbar and docked bars) of the monitor the mouse
        /// cursor is on, or of the nearest one, in screen pixels like the cursor position. Falls
        /// back to the primary screen's working area when the monitor cannot be asked.
        /// </summary>
        public static Rect GetMonitorAreaUnderMouse()
        {
            if (GetCursorPos(out var cursor))
            {
                var info = new MonitorInfo { Size = Marshal.SizeOf(typeof(MonitorInfo)) };
                if (GetMonitorInfo(MonitorFromPoint(cursor, MonitorDefaultToNearest), ref info))
                {
                    return new Rect(info.Work.Left, info.Work.Top, info.Work.Right - info.Work.Left,
                        info.Work.Bottom - info.Work.Top);
                }
            }

            return SystemParameters.WorkArea;
        }
    }
}
