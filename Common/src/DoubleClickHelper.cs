/*
 * Turns a double click on a WPF element into a call to a bound ICommand and/or an
 * IDoubleClickObserver, configured entirely through attached properties. Setting a non-null
 * Command or observer switches Enabled on, and Enabled becoming true installs a preview mouse-down
 * handler that checks ClickCount. ByRightClick chooses the button, but it is read only at the
 * moment Enabled turns true, so it must be set before Command, observer or Enabled.
 */
using System.Windows;
using System.Windows.Input;

namespace Common
{
    public class DoubleClickHelper
    {
        #region Attached Properties

        #region Command Property

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(DoubleClickHelper), new PropertyMetadata(null, OnCommandPropertyChanged));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }
        #endregion

        #region CommandParameter Property

        /// <summary>
        /// Passed to Command.Execute on each double click; it is read at click time, so it may
        /// change after the handler is attached.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(DoubleClickHelper), new PropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }
        #endregion

        #region Enabled Property

        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(DoubleClickHelper), new PropertyMetadata(false, OnEnabledPropertyChanged));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }
        #endregion


        #region DoubleClickObserver Property

        public static readonly DependencyProperty DoubleClickObserverProperty =
            DependencyProperty.RegisterAttached("DoubleClickObserver", typeof(IDoubleClickObserver), typeof(DoubleClickHelper), new PropertyMetadata(null, OnDoubleClickObserverPropertyChanged));

        public static IDoubleClickObserver GetDoubleClickObserver(DependencyObject obj)
        {
            return (IDoubleClickObserver)obj.GetValue(DoubleClickObserverProperty);
        }

        public static void SetDoubleClickObserver(DependencyObject obj, IDoubleClickObserver value)
        {
            obj.SetValue(DoubleClickObserverProperty, value);
        }
        #endregion

        #region ByRightClick Property

        /// <summary>
        /// Read once in OnEnabledPropertyChanged and not watched, so changing it later does not
        /// move the handler to the other button.
        /// </summary>
        public static readonly DependencyProperty ByRightClickProperty =
            DependencyProperty.RegisterAttached("ByRightClick", typeof(bool), typeof(DoubleClickHelper), new PropertyMetadata(false));

        public static bool GetByRightClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(ByRightClickProperty);
        }

        public static void SetByRightClick(DependencyObject obj, bool value)
        {
            obj.SetValue(ByRightClickProperty, value);
        }
        #endregion

        #endregion

        private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting Enabled here means that binding only a Command is enough to activate
            // handling; the GetEnabled check skips the set when Enabled is already true.
            if (e.NewValue != null && !GetEnabled(d))
                SetEnabled(d, true);
        }

        private static void OnDoubleClickObserverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && !GetEnabled(d))
                SetEnabled(d, true);
        }

        private static void OnEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs only when Enabled actually changes value, and only the false-to-true change
            // attaches a handler; nothing is detached when it turns false.
            if ((bool)e.NewValue)
            {
                var el = (FrameworkElement)d;

                if (GetByRightClick(d))
                {
                    el.PreviewMouseRightButtonDown += (s, e1) =>
                    {
                        // ClickCount is 2 on the second press of a double click, and the Preview
                        // event runs in the tunnelling phase before the element's own handlers.
                        // The command runs before the observer, CanExecute is not consulted, and
                        // Handled = true keeps this press from reaching the element's normal
                        // mouse-down handling.
                        if (e1.ClickCount == 2)
                        {
                            GetCommand(el)?.Execute(GetCommandParameter(el));

                            GetDoubleClickObserver(el)?.OnDoubleClick();

                            e1.Handled = true;
                        }
                    };
                }
                else
                {
                    // Same logic as the right-button branch, applied to the left button, which is
                    // the default.
                    el.PreviewMouseLeftButtonDown += (s, e1) =>
                    {
                        if (e1.ClickCount == 2)
                        {
                            GetCommand(el)?.Execute(GetCommandParameter(el));

                            GetDoubleClickObserver(el)?.OnDoubleClick();

                            e1.Handled = true;
                        }
                    };
                }
            }
        }
    }
}
