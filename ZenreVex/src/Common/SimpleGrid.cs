using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// A grid without rows or columns: every child is laid over the whole area, later children
    /// above earlier ones. Lighter than Grid where no cells are needed.
    /// </summary>
    public class SimpleGrid : Panel
    {
        /// <summary>
        /// Asks for the largest size any child wants.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0;
            double height = 0;

            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                width = Math.Max(width, child.DesiredSize.Width);
                height = Math.Max(height, child.DesiredSize.Height);
            }

            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var area = new Rect(finalSize);

            foreach (UIElement child in InternalChildren)
                child.Arrange(area);

            return finalSize;
        }
    }
}
