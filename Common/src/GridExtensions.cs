using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public static class GridExtensions
    {
        /// <summary>
        /// Adds count columns as wide as their content.
        /// </summary>
        public static Grid AddColumns(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// Adds count rows as high as their content.
        /// </summary>
        public static Grid AddRows(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// Places the element in the grid and returns the grid, for building one in an expression.
        /// </summary>
        public static Grid Add(this Grid grid, UIElement element, int column, int row, double zIndex = 0, int columnSpan = 1, int rowSpan = 1)
        {
            Grid.SetColumn(element, column);
            Grid.SetRow(element, row);
            Grid.SetColumnSpan(element, columnSpan);
            Grid.SetRowSpan(element, rowSpan);
            Panel.SetZIndex(element, (int)zIndex);
            grid.Children.Add(element);
            return grid;
        }
    }
}
