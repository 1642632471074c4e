using System.Windows;

namespace ZenreVex.Common
{
    public static class ScreenSizeProvider
    {
        /// <summary>
        /// The size of the primary screen in device-independent units, the units of XAML sizes.
        /// </summary>
        public static Size GetScreenSize()
        {
            return new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }
    }
}
