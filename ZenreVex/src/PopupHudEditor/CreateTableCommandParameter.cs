/*
 * Bundles a position, given as raw x and y coordinates, with a table size given as a column and
 * row count, into one command argument.
 */
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class CreateTableCommandParameter
    {
        public Point Point;
        public TableSize TableSize;

        public CreateTableCommandParameter(double x, double y, int columns, int rows)
        {
            Point = new Point(x, y);
            TableSize = new TableSize(columns, rows);
        }
    }
}
