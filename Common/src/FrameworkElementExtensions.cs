using System.Windows;
using System.Windows.Media;

namespace Common
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Takes the adorners of the given type off the element.
        /// </summary>
        public static void RemoveAdornersByType(this FrameworkElement element, System.Type adornerType)
        {
            var layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(element);
            var adorners = layer?.GetAdorners(element);
            if (adorners == null)
                return;
            foreach (var adorner in adorners)
            {
                if (adornerType.IsInstanceOfType(adorner))
                    layer.Remove(adorner);
            }
        }

        public static void ShiftMargin(this FrameworkElement element, double left, double top)
        {
            element.Margin = element.Margin.Shift(left, top, 0, 0);
        }

        /// <summary>
        /// The scale of the element's layout or render transform as (ScaleX, ScaleY), or null
        /// when it has no scale transform.
        /// </summary>
        public static Point? GetScaleTransform(this FrameworkElement element)
        {
            var scale = element.LayoutTransform as ScaleTransform ?? element.RenderTransform as ScaleTransform;
            if (scale == null)
                return null;
            return new Point(scale.ScaleX, scale.ScaleY);
        }

        /// <summary>
        /// The window that hosts the element, or null when it is not in a window.
        /// </summary>
        public static Window FindParentWindow(this DependencyObject element)
        {
            return element as Window ?? Window.GetWindow(element);
        }
    }
}
