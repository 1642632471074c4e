/*
 * Attached properties and a routed event that add small behaviours to WPF elements: a delayed
 * MouseHover event, copying an element's actual size into an observer, fading opacity when an
 * element is disabled, and switching its background on mouse enter and leave. For hovering,
 * setting Enable hooks MouseEnter and MouseLeave. Entering starts a DispatcherTimer for DelayMs
 * and watches PreviewMouseDown. When the timer fires, the event is raised only if the pointer is
 * still inside and no button was pressed meanwhile. The hover state lives in two static fields
 * shared by all elements, so only the most recently entered element is tracked. The other helpers
 * hook their element's events when their property is set.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Common;
using Common.Infrastracture;

namespace ZenreVex.Common
{
    /// <summary>
    /// Вызывает событие MouseHover, если мышь задержалась над элементом
    /// </summary>
 
    public static class MouseHovering
    {
        /// <summary>
        /// Bubbling event raised by OnHoverComplete once the pointer has stayed over an enabled
        /// element for DelayMs without a button press.
        /// </summary>
        public static readonly RoutedEvent MouseHoverEvent = EventManager.RegisterRoutedEvent("MouseHover",
            RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (MouseHovering));

        /// <summary>
        /// Turning this on subscribes the element's MouseEnter and MouseLeave, and turning it off
        /// unsubscribes them. WPF calls the callback only when the value actually changes, so
        /// setting true twice adds no second pair of handlers.
        /// </summary>
        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable",
            typeof (bool), typeof (MouseHovering), new UIPropertyMetadata(false, OnEnableChanged));

        /// <summary>
        /// Wait before MouseHover is raised, in milliseconds, passed to TimeSpan.FromMilliseconds;
        /// with the default 100 the event comes 100 ms after entering.
        /// </summary>
        public static readonly DependencyProperty DelayMsProperty = DependencyProperty.RegisterAttached("DelayMs",
            typeof (int), typeof (MouseHovering), new UIPropertyMetadata(100));

        /// <summary>
        /// Per-element flag set when a mouse button goes down during the wait; if set when the
        /// timer fires, it suppresses the event. MouseEnter resets it on every visit.
        /// </summary>
        public static readonly DependencyProperty MousePressedUntilHoverEventProperty =
            DependencyProperty.RegisterAttached("MousePressedUntilHoverEvent", typeof (bool), typeof (MouseHovering),
                new PropertyMetadata(false));

        /// <summary>
        /// Shared by every enabled element: true from any MouseEnter until any MouseLeave.
        /// </summary>
        private static bool _isHovering;
        /// <summary>
        /// Wraps the element entered last and is replaced on each enter, which is why timers carry
        /// their own element in Tag.
        /// </summary>
        private static UIContentElementAdapter _uiContentElementAdapter;

        /// <summary>
        /// Elements that are neither UIElement nor ContentElement are ignored without error.
        /// </summary>
        public static void AddMouseHoverHandler(this DependencyObject d, RoutedEventHandler handler)
        {
            if (d is UIElement) ((UIElement) d).AddHandler(MouseHoverEvent, handler);
            else if (d is ContentElement) ((ContentElement) d).AddHandler(MouseHoverEvent, handler);
        }

        public static void RemoveMouseHoverHandler(DependencyObject d, RoutedEventHandler handler)
        {
            if (d is UIElement) ((UIElement) d).RemoveHandler(MouseHoverEvent, handler);
            else if (d is ContentElement) ((FrameworkContentElement) d).RemoveHandler(MouseHoverEvent, handler);
        }

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableProperty);
        }

        public static void SetEnable(this DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        public static int GetDelayMs(DependencyObject obj)
        {
            return (int) obj.GetValue(DelayMsProperty);
        }

        public static void SetDelayMs(this DependencyObject obj, int value)
        {
            obj.SetValue(DelayMsProperty, value);
        }

        public static bool GetMousePressedUntilHoverEvent(DependencyObject obj)
        {
            return (bool) obj.GetValue(MousePressedUntilHoverEventProperty);
        }

        public static void SetMousePressedUntilHoverEvent(DependencyObject obj, bool value)
        {
            obj.SetValue(MousePressedUntilHoverEventProperty, value);
        }

        /// <summary>
        /// Reads the new value through GetEnable rather than from the event args. Objects that are
        /// neither UIElement nor ContentElement are rejected with an exception.
        /// </summary>
        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement)
            {
                var el = (UIElement) d;

                if (GetEnable(d))
                {
                    el.MouseEnter += MouseEnter;
                    el.MouseLeave += MouseLeave;
                }
                else
                {
                    el.MouseEnter -= MouseEnter;
                    el.MouseLeave -= MouseLeave;
                }
            }
            else if (d is ContentElement)
            {
                var el = (ContentElement) d;

                if (GetEnable(d))
                {
                    el.MouseEnter += MouseEnter;
                    el.MouseLeave += MouseLeave;
                }
                else
                {
                    el.MouseEnter -= MouseEnter;
                    el.MouseLeave -= MouseLeave;
                }
            }
            else
                throw new InvalidOperationException(string.Format(
                    GetEnable(d) ? "Can't add handlers to {0}" : "Can't remove handlers to {0}", d.GetType()));
        }

        /// <summary>
        /// Sequence on entry: mark hovering, wrap the sender, watch for presses, clear the pressed
        /// flag, then start the delay timer.
        /// </summary>
        private static void MouseEnter(object sender, MouseEventArgs e)
        {
            _isHovering = true;

            if (sender is UIElement)
            {
                _uiContentElementAdapter = new UIContentElementAdapter((UIElement)sender);
            }
            else if (sender is ContentElement)
            {
                _uiContentElementAdapter = new UIContentElementAdapter((ContentElement) sender);
            }

            // Subscribed before the timer starts, so a press at any point during the delay is
            // caught.
            _uiContentElementAdapter.AddPreviewMouseDown(OnHoverMouseDown);

            // Clears a flag left over from an earlier visit in which a press cancelled the hover.
            SetMousePressedUntilHoverEvent(_uiContentElementAdapter.Element, false);

            // Send priority dispatches the tick ahead of other queued work. Tag records the owning
            // element because another MouseEnter may replace the adapter before this timer fires.
            var timer = new DispatcherTimer(
                TimeSpan.FromMilliseconds(GetDelayMs(_uiContentElementAdapter.Element)),
                DispatcherPriority.Send,
                OnHoverComplete,
                Application.Current.Dispatcher) {Tag = _uiContentElementAdapter.Element};
            timer.Start();
        }

        private static void OnHoverMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Presses on an element other than the current one, or after the pointer has left, are
            // ignored.
            if (!Equals(sender, _uiContentElementAdapter.Element) || !_isHovering) return;

            SetMousePressedUntilHoverEvent((DependencyObject)sender, true);
            // One press is enough to cancel this hover, so the handler detaches itself.
            _uiContentElementAdapter.RemovePreviewMouseDown(OnHoverMouseDown);
        }

        private static void OnHoverComplete(object sender, EventArgs e)
        {
            var timer = sender as DispatcherTimer;

            // Stopping on the first tick makes each timer fire only once.
            timer.Stop();

            // Example: enter A, then enter B within 100 ms. A's timer fires with Tag A while the
            // adapter holds B, so it does nothing, and B's own timer decides.
            if (_uiContentElementAdapter != null && timer.Tag.Equals(_uiContentElementAdapter.Element))
            {
                _uiContentElementAdapter.RemovePreviewMouseDown(OnHoverMouseDown);

                // If MouseLeave ran before the tick, _isHovering is false and nothing is raised.
                if (_isHovering)
                {
                    // The routed event args use the adapter object as their source.
                    if (!GetMousePressedUntilHoverEvent(_uiContentElementAdapter.Element))
                        _uiContentElementAdapter.RaiseEvent(new RoutedEventArgs(MouseHoverEvent, _uiContentElementAdapter));
                    else
                        SetMousePressedUntilHoverEvent(_uiContentElementAdapter.Element, false);
                }
            }
        }

        /// <summary>
        /// Clears the shared hovering flag so a pending timer raises nothing, and detaches the
        /// press handler. The timer itself keeps running until its tick.
        /// </summary>
        private static void MouseLeave(object sender, MouseEventArgs e)
        {
            _isHovering = false;

            if (sender is ContentElement)
            {
                ((ContentElement) sender).PreviewMouseDown -= OnHoverMouseDown;
            }
            else if (sender is UIElement)
            {
                sender.Cast<UIElement>().PreviewMouseDown -= OnHoverMouseDown;
            }
        }
    }
    /// <summary>
    /// Attached-property хелпер для получения текущих размеров объекта
    /// </summary>
    public class ActualSizeHelper
    {
        /// <summary>
        /// Setting a non-null observer subscribes to SizeChanged on the element, which must be a
        /// FrameworkElement. Each size change copies ActualHeight and ActualWidth into the
        /// observer.
        /// </summary>
        public static readonly DependencyProperty ActualSizeObserverProperty =
            DependencyProperty.RegisterAttached("ActualSizeObserver", typeof(IActualSizeObserver), typeof(ActualSizeHelper),
                new PropertyMetadata(null, OnActualSizeObserverChange));

        public static IActualSizeObserver GetActualSizeObserver(DependencyObject obj)
        {
            return (IActualSizeObserver)obj.GetValue(ActualSizeObserverProperty);
        }

        public static void SetActualSizeObserver(DependencyObject obj, IActualSizeObserver value)
        {
            obj.SetValue(ActualSizeObserverProperty, value);
        }

        private static void OnActualSizeObserverChange(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            var el = a as FrameworkElement;

            var observer = GetActualSizeObserver(a);

            // Clearing the property (null) adds no handler.
            if (observer == null)
                return;

            // The lambda captures the observer set at this moment, and values reach it only when
            // SizeChanged fires.
            el.SizeChanged += (s, e1) =>
            {
                observer.ActualHeight = el.ActualHeight;
                observer.ActualWidth = el.ActualWidth;
            };
        }
    }

    /// <summary>
    /// Привязка свойства Opacity к значению IsEnabled со стандартной анимацией
    /// </summary>
    public class AnimateOpacityOnDisabled
    {
        /// <summary>
        /// Setting true subscribes to IsEnabledChanged, so later changes of IsEnabled animate
        /// Opacity.
        /// </summary>
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof (bool), typeof (AnimateOpacityOnDisabled),
                new PropertyMetadata(false, OnEnableChange));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnableChange(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            // Only the switch to true adds a handler; setting false adds none.
            if((bool)b.NewValue)
                (a as UIElement).IsEnabledChanged += (s, e1) =>
                {
                    // Re-enabled elements animate to opacity 1 and disabled ones to 0.3, both with
                    // duration argument 300. HoldEnd keeps the final value after the animation
                    // ends.
                    if ((bool) e1.NewValue)
                        s.Cast<UIElement>().AnimateOpacity(1, 300,
                            new ExponentialEase() {EasingMode = EasingMode.EaseInOut},
                            FillBehavior.HoldEnd);
                    else
                        s.Cast<UIElement>().AnimateOpacity(0.3, 300,
                            new ExponentialEase() {EasingMode = EasingMode.EaseInOut},
                            FillBehavior.HoldEnd);
                };
        }
    }

    /// <summary>
    /// Меняет значения Background при наведении мыши
    /// </summary>
    public class BackgroundSwitchHelper
    {
        /// <summary>
        /// Brush restored on MouseLeave. It is read when the event fires, so later changes take
        /// effect, but setting it alone hooks nothing.
        /// </summary>
        public static readonly DependencyProperty InitialBackgroundProperty =
            DependencyProperty.RegisterAttached("InitialBackground", typeof (System.Windows.Media.Brush),
                typeof (BackgroundSwitchHelper), new PropertyMetadata(null));

        /// <summary>
        /// Setting this brush is what attaches the enter and leave handlers, so InitialBackground
        /// only matters once this one is set too.
        /// </summary>
        public static readonly DependencyProperty SecondaryBackgroundProperty =
            DependencyProperty.RegisterAttached("SecondaryBackground", typeof (System.Windows.Media.Brush),
                typeof (BackgroundSwitchHelper), new PropertyMetadata(null, OnSecondaryBackgroundChange));

        public static System.Windows.Media.Brush GetInitialBackground(DependencyObject obj)
        {
            return (System.Windows.Media.Brush) obj.GetValue(InitialBackgroundProperty);
        }

        public static void SetInitialBackground(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(InitialBackgroundProperty, value);
        }

        public static System.Windows.Media.Brush GetSecondaryBackground(DependencyObject obj)
        {
            return (System.Windows.Media.Brush) obj.GetValue(SecondaryBackgroundProperty);
        }

        public static void SetSecondaryBackground(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(SecondaryBackgroundProperty, value);
        }

        /// <summary>
        /// Both lambdas read the attached brushes when the event occurs, and pass 300 as the
        /// animation duration argument.
        /// </summary>
        private static void OnSecondaryBackgroundChange(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            (a as FrameworkElement).MouseEnter += (s, e1) => s.Cast<UIElement>().AnimateBackground(GetSecondaryBackground(s as UIElement), 300);
            (a as FrameworkElement).MouseLeave += (s, e1) => s.Cast<UIElement>().AnimateBackground(GetInitialBackground(s as UIElement), 300);
        }
    }
}
