/*
 * A toggle button that marks its enclosing window as pinned when checked and unpinned when
 * unchecked, through PinableWindowHelper.SetIsPinned. When AllowUnpin is false, which is its
 * default, checking it also disables the button, so the user cannot click it back to unpinned.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Common;

namespace ZenreVex.Common
{
    public class PinButton : ToggleButton
    {
        public static readonly DependencyProperty AllowUnpinProperty = DependencyProperty.Register("AllowUnpin", typeof (bool), typeof(PinButton), new PropertyMetadata(false));

        public bool AllowUnpin
        {
            get { return (bool) GetValue(AllowUnpinProperty); }
            set { SetValue(AllowUnpinProperty, value); }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            Window window = this.FindParentWindow();
            if (window != null)
                PinableWindowHelper.SetIsPinned(window, true);

            if (AllowUnpin == false)
                IsEnabled = false;
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            Window window = this.FindParentWindow();
            // Without a parent window, the check state changes but nothing is pinned or unpinned.
            if (window != null)
                PinableWindowHelper.SetIsPinned(window, false);
        }
    }

}
