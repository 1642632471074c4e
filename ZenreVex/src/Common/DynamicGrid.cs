/*
 * Keeps a grid's column and row definitions in step with two bound counts. Each count's change
 * callback removes definitions from the end while there are too many, then appends Auto-sized ones
 * while there are too few, so the definitions that remain keep their sizes.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// A grid whose numbers of columns and rows are bound: setting them adds or drops sized-to-
    /// content definitions at the end.
    /// </summary>
    public class DynamicGrid : Grid
    {
        /// <summary>
        /// Defaults to 0, and the callback runs only when the value changes, so definitions
        /// declared in markup stay until a count is set.
        /// </summary>
        public static readonly DependencyProperty ColumnsCountProperty =
            DependencyProperty.Register("ColumnsCount", typeof(int), typeof(DynamicGrid), new PropertyMetadata(0, OnColumnsCountChanged));

        public static readonly DependencyProperty RowsCountProperty =
            DependencyProperty.Register("RowsCount", typeof(int), typeof(DynamicGrid), new PropertyMetadata(0, OnRowsCountChanged));

        public int ColumnsCount
        {
            get { return (int)GetValue(ColumnsCountProperty); }
            set { SetValue(ColumnsCountProperty, value); }
        }

        public int RowsCount
        {
            get { return (int)GetValue(RowsCountProperty); }
            set { SetValue(RowsCountProperty, value); }
        }

        private static void OnColumnsCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (DynamicGrid)d;
            // A negative count is treated as 0 and clears every column.
            int count = System.Math.Max(0, (int)e.NewValue);
            // Trims from the end whatever added them, markup included; e.g. going from 5 to 3
            // removes the last two, and going from 2 to 5 the next loop adds three.
            while (grid.ColumnDefinitions.Count > count)
                grid.ColumnDefinitions.RemoveAt(grid.ColumnDefinitions.Count - 1);
            while (grid.ColumnDefinitions.Count < count)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        }

        private static void OnRowsCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (DynamicGrid)d;
            int count = System.Math.Max(0, (int)e.NewValue);
            while (grid.RowDefinitions.Count > count)
                grid.RowDefinitions.RemoveAt(grid.RowDefinitions.Count - 1);
            while (grid.RowDefinitions.Count < count)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }
    }
}
