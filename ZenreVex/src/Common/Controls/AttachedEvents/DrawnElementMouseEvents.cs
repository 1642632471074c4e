/*
 * Turns mouse movement over an element that draws its own items into a delayed hover event.
 * Enabling gives the element a HoverState holding a timer and the drawn item last under the mouse,
 * and hooks MouseMove and MouseLeave. Each move hit-tests for the item under the point and
 * restarts the timer when that item changes. The tick raises MouseHoverDrawnElement for the stored
 * item. Disabling unhooks the handlers, stops the timer and removes the state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.Common.Controls.AttachedEvents
{
    public delegate void DrawnElementEventHandler(object sender, DrawnElementEventArgs e);

    /// <summary>
    /// Raises MouseHoverDrawnElement when the mouse rests for HoverDelayMs over one of the elements
    /// an IDrawnElementsHitTester draws; moving onto another drawn element starts the wait again.
    /// </summary>
    public static class DrawnElementMouseEvents
    {
        public const int HoverDelayMs = 100;

        public static readonly RoutedEvent MouseHoverDrawnElementEvent = EventManager.RegisterRoutedEvent("MouseHoverDrawnElement",
            RoutingStrategy.Direct, typeof(DrawnElementEventHandler), typeof(DrawnElementMouseEvents));

        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled",
            typeof(bool), typeof(DrawnElementMouseEvents), new PropertyMetadata(false, OnEnabledChanged));

        /// <summary>
        /// Per-element state kept on the element itself, so one set of static handlers serves every
        /// enabled element; it exists only while Enabled is true.
        /// </summary>
        private static readonly DependencyProperty HoverProperty = DependencyProperty.RegisterAttached("Hover",
            typeof(HoverState), typeof(DrawnElementMouseEvents), new PropertyMetadata(null));

        private class HoverState
        {
            public DispatcherTimer Timer;
            public object DrawnElement;
        }

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(this UIElement el, bool value)
        {
            el.SetValue(EnabledProperty, value);
        }

        public static void AddMouseHoverDrawnElementHandler(UIElement el, DrawnElementEventHandler handler)
        {
            el.AddHandler(MouseHoverDrawnElementEvent, handler);
        }

        public static void RemoveMouseHoverDrawnElementHandler(UIElement el, DrawnElementEventHandler handler)
        {
            el.RemoveHandler(MouseHoverDrawnElementEvent, handler);
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true twice does not hook
        /// the handlers twice.
        /// </summary>
        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = (UIElement)d;
            if ((bool)e.NewValue)
            {
                // Tag carries the element so the shared tick handler can find whose state to read.
                var timer = new DispatcherTimer(DispatcherPriority.Normal, el.Dispatcher) { Interval = TimeSpan.FromMilliseconds(HoverDelayMs), Tag = el };
                timer.Tick += OnTimerTick;
                el.SetValue(HoverProperty, new HoverState { Timer = timer });
                el.MouseMove += OnMouseMove;
                el.MouseLeave += OnMouseLeave;
            }
            else
            {
                el.MouseMove -= OnMouseMove;
                el.MouseLeave -= OnMouseLeave;
                ((HoverState)el.GetValue(HoverProperty))?.Timer.Stop();
                el.ClearValue(HoverProperty);
            }
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var el = (UIElement)sender;
            var hover = (HoverState)el.GetValue(HoverProperty);
            // Null when the element is no IDrawnElementsHitTester or the hit test finds nothing;
            // null then leaves the timer stopped below.
            object drawnElement = (el as IDrawnElementsHitTester)?.GetHitedDrawnElement(e.GetPosition(el));
            // Moving within the same drawn element neither restarts the wait nor raises it again.
            if (drawnElement == hover.DrawnElement)
                return;

            hover.DrawnElement = drawnElement;
            // Stopping first makes the delay count from entering the new item: entering A at 0 ms
            // and B at 60 ms raises the event for B at 160 ms, not for A.
            hover.Timer.Stop();
            if (drawnElement != null)
                hover.Timer.Start();
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var hover = (HoverState)((UIElement)sender).GetValue(HoverProperty);
            // Clearing the item makes a return onto the same item count as a new entry that waits
            // again.
            hover.DrawnElement = null;
            hover.Timer.Stop();
        }

        private static void OnTimerTick(object sender, EventArgs e)
        {
            var timer = (DispatcherTimer)sender;
            timer.Stop();

            var el = (UIElement)timer.Tag;
            var hover = (HoverState)el.GetValue(HoverProperty);
            // Skips a tick whose state was removed by disabling, or when the mouse is no longer
            // over the element.
            if (hover?.DrawnElement == null || !el.IsMouseOver)
                return;

            el.RaiseEvent(new DrawnElementEventArgs
            {
                RoutedEvent = MouseHoverDrawnElementEvent,
                Source = el,
                DrawnElement = hover.DrawnElement,
                DrawnElementsContainer = el as FrameworkElement
            });
        }
    }
}
