using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.Common.Controls.AttachedEvents
{
    /// <summary>
    /// Raises MouseLeaveDelayed when the mouse has left an element and not come back within
    /// DelayMs, so the mouse can cross a gap between a popup and the element that opened it.
    /// </summary>
    public class MouseLeaveDelayed
    {
        public static readonly RoutedEvent MouseLeaveDelayedEvent = EventManager.RegisterRoutedEvent("MouseLeaveDelayed",
            RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MouseLeaveDelayed));

        public static readonly DependencyProperty DelayMsProperty = DependencyProperty.RegisterAttached("DelayMs",
            typeof(int), typeof(MouseLeaveDelayed), new PropertyMetadata(300));

        private static readonly DependencyProperty TimerProperty = DependencyProperty.RegisterAttached("Timer",
            typeof(DispatcherTimer), typeof(MouseLeaveDelayed), new PropertyMetadata(null));

        public static int GetDelayMs(DependencyObject obj)
        {
            return (int)obj.GetValue(DelayMsProperty);
        }

        public static void SetDelayMs(DependencyObject obj, int value)
        {
            obj.SetValue(DelayMsProperty, value);
        }

        /// <summary>
        /// The mouse handlers are attached with the first handler only, so adding more handlers
        /// does not start more timers.
        /// </summary>
        public static void AddMouseLeaveDelayedHandler(UIElement el, RoutedEventHandler handler)
        {
            if (el.GetValue(TimerProperty) == null)
            {
                var timer = new DispatcherTimer(DispatcherPriority.Normal, el.Dispatcher) { Tag = el };
                timer.Tick += OnTimerTick;
                el.SetValue(TimerProperty, timer);
                el.MouseLeave += OnMouseLeave;
                el.MouseEnter += OnMouseEnter;
            }

            el.AddHandler(MouseLeaveDelayedEvent, handler);
        }

        public static void RemoveMouseLeaveDelayedHandler(UIElement el, RoutedEventHandler handler)
        {
            el.RemoveHandler(MouseLeaveDelayedEvent, handler);
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var el = (UIElement)sender;
            var timer = (DispatcherTimer)el.GetValue(TimerProperty);
            timer.Interval = TimeSpan.FromMilliseconds(GetDelayMs(el));
            timer.Start();
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            ((DispatcherTimer)((UIElement)sender).GetValue(TimerProperty)).Stop();
        }

        private static void OnTimerTick(object sender, EventArgs e)
        {
            var timer = (DispatcherTimer)sender;
            timer.Stop();

            var el = (UIElement)timer.Tag;
            // A mouse that came back during the delay cancels the event.
            if (el.IsMouseOver)
                return;

            el.RaiseEvent(new RoutedEventArgs(MouseLeaveDelayedEvent, el));
        }
    }
}
