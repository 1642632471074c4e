/*
 * Attaches an ICommand to one of four element events, chosen by the EventType attached property
 * (MouseEnter by default), and runs the command with CommandParameter when that event fires.
 * Setting Command hooks Loaded so that subscription happens once the element is loaded, or at once
 * if it already is. The Subscribed flag keeps the event handler from being added twice across
 * repeated loads. Command and parameter are read at event time, so later changes take effect
 * without resubscribing.
 */
using System.Windows;
using System.Windows.Input;

namespace Common
{
    public class EventToCommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventToCommand), new PropertyMetadata(null, OnCommandPropertyChanged));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }


        public static readonly DependencyProperty EventTypeProperty =
            DependencyProperty.RegisterAttached("EventType", typeof(EventToCommandEventTypes), typeof(EventToCommand), new PropertyMetadata(EventToCommandEventTypes.MouseEnter));

        public static EventToCommandEventTypes GetEventType(DependencyObject obj)
        {
            return (EventToCommandEventTypes)obj.GetValue(EventTypeProperty);
        }

        public static void SetEventType(DependencyObject obj, EventToCommandEventTypes value)
        {
            obj.SetValue(EventTypeProperty, value);
        }


        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(EventToCommand), new PropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }


        /// <summary>
        /// Set by Subscribe and checked there and in OnCommandPropertyChanged, so CallCommand is
        /// attached at most once per element.
        /// </summary>
        public static readonly DependencyProperty SubscribedProperty =
            DependencyProperty.RegisterAttached("Subscribed", typeof(bool), typeof(EventToCommand), new PropertyMetadata(false));

        public static bool GetSubscribed(DependencyObject obj)
        {
            return (bool)obj.GetValue(SubscribedProperty);
        }

        public static void SetSubscribed(DependencyObject obj, bool value)
        {
            obj.SetValue(SubscribedProperty, value);
        }

        private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = d as FrameworkElement;

            // Only the first non-null assignment hooks Loaded; replacing one command with another
            // does nothing here because CallCommand reads the current value. Elements that are not
            // FrameworkElement are ignored.
            if (el == null || e.OldValue != null) return;

            if (e.NewValue != null && !GetSubscribed(el))
            {
                el.Loaded += Subscribe;
                // Loaded has already fired for an element that is loaded, so the handler would not
                // run until the next load; calling it directly covers that case.
                if (el.IsLoaded) Subscribe(el, null);
            }
        }

        private static void Unsubscribe(object a, RoutedEventArgs b)
        {
            var el = a as FrameworkElement;

            // Detaches the handler for the element's current EventType; for a value outside the
            // four cases it detaches the Loaded and Unloaded hooks instead.
            switch (GetEventType(el))
            {
                case EventToCommandEventTypes.MouseEnter:
                    el.MouseEnter -= CallCommand;
                    break;
                case EventToCommandEventTypes.MouseLeftButtonDown:
                    el.MouseLeftButtonDown -= CallCommand;
                    break;
                case EventToCommandEventTypes.MouseLeave:
                    el.MouseLeave -= CallCommand;
                    break;
                case EventToCommandEventTypes.LostFocus:
                    el.PreviewLostKeyboardFocus -= CallCommand;
                    break;
                default:
                    el.Unloaded -= Unsubscribe;
                    el.Loaded -= Subscribe;
                    break;
            }
        }

        private static void Subscribe(object a, RoutedEventArgs b)
        {
            var el = a as FrameworkElement;

            if (GetCommand(el) == null || GetSubscribed(el)) return;

            SetSubscribed(el, true);

            // EventType is read here, at subscription, so it must be set before the element loads,
            // or before Command is set on an already loaded element. LostFocus maps to
            // PreviewLostKeyboardFocus.
            switch (GetEventType(el))
            {
                case EventToCommandEventTypes.MouseEnter:
                    el.MouseEnter += CallCommand;
                    break;
                case EventToCommandEventTypes.MouseLeave:
                    el.MouseLeave += CallCommand;
                    break;
                case EventToCommandEventTypes.MouseLeftButtonDown:
                    // MouseLeftButtonDown passes MouseButtonEventArgs, which derives from
                    // MouseEventArgs, so the MouseEventArgs overload of CallCommand binds to it.
                    el.MouseLeftButtonDown += CallCommand;
                    break;
                case EventToCommandEventTypes.LostFocus:
                    el.PreviewLostKeyboardFocus += CallCommand;
                    break;
            }
        }

        /// <summary>
        /// A separate overload is needed because KeyboardFocusChangedEventArgs is not a
        /// MouseEventArgs; both overloads read the command and parameter from the sender.
        /// </summary>
        private static void CallCommand(object a, KeyboardFocusChangedEventArgs b)
        {
            CallCommand(GetCommand(a as UIElement), GetCommandParameter(a as UIElement));
        }

        private static void CallCommand(object a, MouseEventArgs b)
        {
            CallCommand(GetCommand(a as UIElement), GetCommandParameter(a as UIElement));
        }

        private static void CallCommand(ICommand a, object b)
        {
            // Null commands are skipped, and Execute runs only when CanExecute with the same
            // parameter returns true.
            if (a != null && a.CanExecute(b)) a.Execute(b);
        }
    }
}
