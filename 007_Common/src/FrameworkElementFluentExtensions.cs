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

        public static T AlignLeftCenter<T>(this T element)
            where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Center;
            return element;
        }

        public static T AlignLeftTop<T>(this T element)
            where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            return element;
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

        public static TextBlock AddTextBlock(this Panel panel, string text)
        {
            return panel.AddChild(new TextBlock { Text = text });
        }

        /// <summary>
        /// Adds the child to the grid in the given cell and returns the child.
        /// </summary>
        public static T AddChild<T>(this Grid grid, T child, int column, int row)
            where T : UIElement
        {
            Grid.SetColumn(child, column);
            Grid.SetRow(child, row);
            grid.Children.Add(child);
            return child;
        }

        /// <summary>
        /// Adds the child to the grid's first row, in the given column, and returns the child.
        /// </summary>
        public static T AddChild<T>(this Grid grid, T child, int columnNumber = 0)
            where T : UIElement
        {
            return grid.AddChild(child, columnNumber, 0);
        }

        /// <summary>
        /// Appends a column of the given size (one star by default) and returns the grid.
        /// </summary>
        public static Grid AddColumn(this Grid grid, GridUnitType unitType = GridUnitType.Star, double value = 1)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(value, unitType) });
            return grid;
        }

        /// <summary>
        /// Appends a row of the given size (one star by default) and returns the grid.
        /// </summary>
        public static Grid AddRow(this Grid grid, GridUnitType unitType = GridUnitType.Star, double value = 1)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(value, unitType) });
            return grid;
        }
    }
}
