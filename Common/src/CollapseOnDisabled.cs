using System.Windows;

namespace Common
{
    /// <summary>
    /// Attached behaviour: an element with Enable set is collapsed while it is disabled and shown
    /// while it is enabled, e.g. a menu item whose command cannot run.
    /// </summary>
    public class CollapseOnDisabled
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(CollapseOnDisabled), new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null)
                return;

            element.IsEnabledChanged -= OnIsEnabledChanged;
            if ((bool)e.NewValue)
            {
                element.IsEnabledChanged += OnIsEnabledChanged;
                UpdateVisibility(element);
            }
        }

        private static void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateVisibility((UIElement)sender);
        }

        private static void UpdateVisibility(UIElement element)
        {
            element.Visibility = element.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
