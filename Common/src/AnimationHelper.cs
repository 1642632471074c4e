/*
 * Provides WPF attached properties and extension methods for opacity animation: a Guid that can be
 * stamped onto any animation timeline with chaining, a helper that fades an element's opacity, and
 * a flag that starts a fade to full opacity each time the element loads.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common
{
    public static class AnimationHelper
    {
        #region Dependency Properties
        public static readonly DependencyProperty GuidProperty =
            DependencyProperty.RegisterAttached("Guid", typeof(Guid), typeof(AnimationHelper), new PropertyMetadata(Guid.Empty));

        public static Guid GetGuid(DependencyObject obj)
        {
            return (Guid)obj.GetValue(GuidProperty);
        }

        public static void SetGuid(DependencyObject obj, Guid value)
        {
            obj.SetValue(GuidProperty, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the id in the attached Guid property on the timeline itself and returns the same
        /// instance, so the call can be chained onto the animation's construction.
        /// </summary>
        public static T WithSessionId<T>(this T anim, Guid sessionId) where T : AnimationTimeline
        {
            SetGuid(anim, sessionId);

            return anim;
        }

        /// <summary>
        /// Animates the element's opacity from its current value to the given one and holds it.
        /// </summary>
        public static void AnimateOpacity(this UIElement element, double to, int durationMs = 200)
        {
            // Only To is set, so the animation starts from the current animated value, and
            // BeginAnimation replaces any opacity animation already running on the element.
            element.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(to, TimeSpan.FromMilliseconds(durationMs)));
        }
        #endregion

        #region Animate Opacity On Load
        public static readonly DependencyProperty AnimateOpacityOnLoadedProperty =
            DependencyProperty.RegisterAttached("AnimateOpacityOnLoaded", typeof(bool), typeof(AnimationHelper), new PropertyMetadata(default(bool), OnAnimateOpacityOnLoadedChanged));

        public static bool GetAnimateOpacityOnLoaded(DependencyObject obj)
        {
            return (bool)obj.GetValue(AnimateOpacityOnLoadedProperty);
        }

        public static void SetAnimateOpacityOnLoaded(DependencyObject obj, bool value)
        {
            obj.SetValue(AnimateOpacityOnLoadedProperty, value);
        }

        private static void OnAnimateOpacityOnLoadedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!((bool)e.NewValue)) return;

            // Only a change to true does anything, and the Loaded handler is never removed, so the
            // fade to 1 runs on every load; the cast requires a FrameworkElement.
            var el = (FrameworkElement)d;

            el.Loaded += (s, e1) => el.AnimateOpacity(1);
        }
        #endregion
    }
}
