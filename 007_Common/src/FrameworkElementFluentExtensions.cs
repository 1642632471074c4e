using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public static class FrameworkElementFluentExtensions
    {
        /// <summary>
        /// Sets the element's margin and returns the element, so it can be built in one expression;
        /// sides not given are 0.
        /// </summary>
        public static T WithMargin<T>(this T element, double left = 0, double top = 0, double right = 0, double bottom = 0)
            where T : FrameworkElement
        {
            element.Margin = new Thickness(left, top, right, bottom);
            return element;
        }
    
        /// <summary>
        /// Adds the children to the panel in order and returns the panel; null children are
        /// passed over.
        /// </summary>
        public static T WithChildren<T>(this T panel, params UIElement[] children)
            where T : Panel
        {
            foreach (UIElement child in children)
            {
                if (child != null)
                    panel.Children.Add(child);
            }
            return panel;
        }
    }
}
