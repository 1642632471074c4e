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

        /// <summary>
        /// Adds the child to the panel and returns the child.
        /// </summary>
        public static T AddChild<T>(this Panel panel, T child)
            where T : UIElement
        {
            panel.Children.Add(child);
            return child;
        }

        /// <summary>
        /// Adds the child to the grid's cell at the column and row, above children of a lower
        /// z-index, spanning the columns and rows given, and returns the child.
        /// </summary>
        public static T AddChild<T>(this Grid grid, T child, int column, int row, double zIndex = 0, int columnSpan = 1, int rowSpan = 1)
            where T : UIElement
        {
            Grid.SetColumn(child, column);
            Grid.SetRow(child, row);
            Grid.SetColumnSpan(child, columnSpan);
            Grid.SetRowSpan(child, rowSpan);
            Panel.SetZIndex(child, (int)zIndex);
            grid.Children.Add(child);
            return child;
        }

        /// <summary>
        /// Appends columns of the width given and returns the grid.
        /// </summary>
        public static Grid AddColumns(this Grid grid, int count, GridLength width, double minWidth = 0)
        {
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width, MinWidth = minWidth });
            return grid;
        }

        /// <summary>
        /// Adds a text block with the text to the panel and returns the text block.
        /// </summary>
        public static TextBlock AddTextBlock(this Panel panel, string text)
        {
            return panel.AddChild(new TextBlock { Text = text });
        }

        public static T WithOpacity<T>(this T element, double opacity)
            where T : UIElement
        {
            element.Opacity = opacity;
            return element;
        }

        private static T Align<T>(this T element, HorizontalAlignment horizontal, VerticalAlignment vertical)
            where T : FrameworkElement
        {
            element.HorizontalAlignment = horizontal;
            element.VerticalAlignment = vertical;
            return element;
        }

        public static T AlignToLeft<T>(this T element)
            where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            return element;
        }

        public static T AlignToCenter<T>(this T element)
            where T : FrameworkElement
            => element.Align(HorizontalAlignment.Center, VerticalAlignment.Center);

        public static T AlignLeftCenter<T>(this T element)
            where T : FrameworkElement
            => element.Align(HorizontalAlignment.Left, VerticalAlignment.Center);

        public static T AlignLeftTop<T>(this T element)
            where T : FrameworkElement
            => element.Align(HorizontalAlignment.Left, VerticalAlignment.Top);

        public static T AlignLeftBottom<T>(this T element)
            where T : FrameworkElement
            => element.Align(HorizontalAlignment.Left, VerticalAlignment.Bottom);

        public static T AlignRightCenter<T>(this T element)
            where T : FrameworkElement
            => element.Align(HorizontalAlignment.Right, VerticalAlignment.Center);

        public static T AlignRightTop<T>(this T element)
            where T : FrameworkElement
            => element.Align(HorizontalAlignment.Right, VerticalAlignment.Top);
    }
}
