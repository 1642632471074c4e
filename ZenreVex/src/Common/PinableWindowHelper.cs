using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Marks a popup window as pinned: a pinned window stays open where an unpinned one would be
    /// closed with its popup tree.
    /// </summary>
    public static class PinableWindowHelper
    {
        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.RegisterAttached("IsPinned", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));

        public static bool GetIsPinned(this Window window)
        {
            return (bool)window.GetValue(IsPinnedProperty);
        }

        public static void SetIsPinned(this Window window, bool value)
        {
            window.SetValue(IsPinnedProperty, value);
        }

        /// <summary>
        /// Only popup windows can be pinned; other windows are left as they are.
        /// </summary>
        public static void PinIfPinable(Window window)
        {
            if (window is PopupWindow)
                SetIsPinned(window, true);
        }

        public static void CloseIfNotPinned(this Window window)
        {
            if (!GetIsPinned(window))
                window.Close();
        }
    }
}
