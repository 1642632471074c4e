using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Common
{
    /// <summary>
    /// Starts animations of an element's own properties from their current values, with an optional
    /// easing, delay and completion callback.
    /// </summary>
    public static class ElementAnimationExtensions
    {
        /// <summary>
        /// Animates Opacity from its current value and returns the element, so a fade can be
        /// started where the element is placed. With FillBehavior.Stop the opacity falls back to its
        /// previous value when the animation ends.
        /// </summary>
        public static T AnimateOpacity<T>(this T element, double to = 1, int durationMs = 200,
            IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd,
            Action onCompleted = null, int startDelay = 0) where T : UIElement
        {
            element.AnimateDouble(UIElement.OpacityProperty, element.Opacity, to, durationMs, onCompleted,
                easingFunction, fillBehavior, startDelay);

            return element;
        }

        /// <summary>
        /// Animates a double property from one value to another, replacing any animation already
        /// running on it; onCompleted runs when the animation ends.
        /// </summary>
        public static void AnimateDouble(this IAnimatable element, DependencyProperty property, double from, double to,
            int durationMs, Action onCompleted = null, IEasingFunction easingFunction = null,
            FillBehavior fillBehavior = FillBehavior.HoldEnd, int startDelay = 0)
        {
            var animation = new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(durationMs))
            {
                EasingFunction = easingFunction,
                FillBehavior = fillBehavior,
                BeginTime = TimeSpan.FromMilliseconds(startDelay)
            };

            if (onCompleted != null)
                animation.Completed += (s, e) => onCompleted();

            element.BeginAnimation(property, animation);
        }

        /// <summary>
        /// Runs the animation on the property, replacing any animation already running on it;
        /// onCompleted runs when the animation ends.
        /// </summary>
        public static void Animate(this IAnimatable element, DependencyProperty property, AnimationTimeline animation,
            Action onCompleted = null)
        {
            if (onCompleted != null)
                animation.Completed += (s, e) => onCompleted();

            element.BeginAnimation(property, animation);
        }

        /// <summary>
        /// Fades the Background of a control, panel, border or text block to the given brush. Only a
        /// change between two solid colours can be animated; any other brush is set at once.
        /// </summary>
        public static void AnimateBackground(this UIElement element, Brush to, int durationMs)
        {
            DependencyProperty backgroundProperty = GetBackgroundProperty(element);
            if (backgroundProperty == null)
                throw new ArgumentException($"{element.GetType().Name} has no Background", nameof(element));

            var fromSolid = element.GetValue(backgroundProperty) as SolidColorBrush;
            var toSolid = to as SolidColorBrush;
            if (fromSolid == null || toSolid == null)
            {
                element.SetValue(backgroundProperty, to);
                return;
            }

            // The current brush may be frozen or shared with other elements, so a brush of this
            // element's own carries the animation.
            var brush = new SolidColorBrush(fromSolid.Color) { Opacity = toSolid.Opacity };
            element.SetValue(backgroundProperty, brush);
            brush.BeginAnimation(SolidColorBrush.ColorProperty,
                new ColorAnimation(toSolid.Color, TimeSpan.FromMilliseconds(durationMs)));
        }

        private static DependencyProperty GetBackgroundProperty(UIElement element)
        {
            if (element is Control)
                return Control.BackgroundProperty;
            if (element is Panel)
                return Panel.BackgroundProperty;
            if (element is Border)
                return Border.BackgroundProperty;
            if (element is TextBlock)
                return TextBlock.BackgroundProperty;

            return null;
        }
    }
}
