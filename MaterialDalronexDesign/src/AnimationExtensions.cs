/*
 * Fades an element's opacity from one value to another over the given milliseconds.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace MaterialDalronexDesign
{
    public static class AnimationExtensions
    {
        public static void AnimateOpacity(this UIElement element, int durationMs, double from, double to, IEasingFunction easing, FillBehavior fillBehavior)
        {
            // BeginAnimation replaces any animation already running on Opacity, and with
            // FillBehavior.Stop the opacity falls back to its base value once the fade ends.
            element.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(durationMs))
            {
                EasingFunction = easing,
                FillBehavior = fillBehavior
            });
        }
    }
}
