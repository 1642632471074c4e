using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public static class GridFluentExtensions
    {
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
