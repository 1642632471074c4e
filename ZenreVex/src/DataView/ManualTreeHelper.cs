using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Links the root element of a view built from the logical view tree to the logical view it
    /// was built from.
    /// </summary>
    public static class ManualTreeHelper
    {
        public static readonly DependencyProperty LogicalViewProperty = DependencyProperty.RegisterAttached("LogicalView",
            typeof(FrameworkElementLogical), typeof(ManualTreeHelper), new PropertyMetadata(null));

        public static FrameworkElementLogical GetLogicalView(DependencyObject obj)
        {
            return (FrameworkElementLogical)obj.GetValue(LogicalViewProperty);
        }

        public static void SetLogicalView(DependencyObject obj, FrameworkElementLogical value)
        {
            obj.SetValue(LogicalViewProperty, value);
        }
    }
}
