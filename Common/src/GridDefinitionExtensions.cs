/*
 * Fluent setters that give a grid column a minimum width or a row a minimum height, returning the
 * same definition for chaining.
 */
using System.Windows.Controls;

namespace Common
{
    public static class GridDefinitionExtensions
    {
        public static ColumnDefinition WithMinWidth(this ColumnDefinition column, double minWidth)
        {
            column.MinWidth = minWidth;
            return column;
        }

        public static RowDefinition WithMinHeight(this RowDefinition row, double minHeight)
        {
            row.MinHeight = minHeight;
            return row;
        }
    }
}
