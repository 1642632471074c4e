/*
 * Popup that slides its child down from one child-height above into place over 100 ms each time it
 * opens, with hit testing off until the slide ends. When IsOpen turns false, it slides the child
 * back up over 100 ms and fades it out over 150 ms. AnimateIn creates a new translate transform on
 * every open, and AnimateOut animates that same instance.
 */
namespace MaterialDalronexDesign
{
    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public class MaterialPopup : Popup
    {
        TranslateTransform _childTransform;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Opened += OnPopupOpened;
            Child.RenderTransform = _childTransform;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only a change to closed starts the out animation here; opening is animated from the
            // Opened event, when the child has an ActualHeight to slide by.
            if (e.Property == IsOpenProperty && !(bool)e.NewValue)
                AnimateOut();

            base.OnPropertyChanged(e);
        }

        private void AnimateIn()
        {
            // Clicks are blocked while the child slides in and are re-enabled by
            // OnAnimationCompleted.
            Child.IsHitTestVisible = false;
            _childTransform = new TranslateTransform();

            Child.RenderTransform = _childTransform;
            var animation = new DoubleAnimation
            {
                From = -(Child as FrameworkElement).ActualHeight,
                To = 0,
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut },
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                FillBehavior = FillBehavior.Stop
            };
            animation.Completed += OnAnimationCompleted;

            _childTransform.BeginAnimation(TranslateTransform.YProperty, animation);
        }

        private void AnimateOut()
        {
            var animation = new DoubleAnimation
            {
                From = 0,
                To = -(Child as FrameworkElement).ActualHeight,
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn },
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            // Clearing the transform after the slide leaves the child at rest; the check covers a
            // Child removed during the animation.
            animation.Completed += (o, args) => { if (Child != null) { Child.RenderTransform = null; } };
            _childTransform.BeginAnimation(TranslateTransform.YProperty, animation);

            // Stop returns opacity to 1 once the fade ends, so the child is visible again on the
            // next open.
            Child.AnimateOpacity(150, 1, 0, new ExponentialEase { EasingMode = EasingMode.EaseIn }, FillBehavior.Stop);
        }

        private void OnPopupOpened(object sender, EventArgs args)
        {
            AnimateIn();
        }

        private void OnAnimationCompleted(object sender, EventArgs e)
        {
            Child.IsHitTestVisible = true;
        }
    }
}
