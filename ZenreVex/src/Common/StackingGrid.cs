/*
 * A Grid that stacks its children instead of sizing columns. Each row lays its children side by
 * side from the left, and rows stack top to bottom at the height of their tallest child.
 * MeasureOverride sorts children into the items array by Grid.Row and Grid.Column and measures
 * each with unlimited space. ArrangeOverride reuses that array, so a measure pass must come before
 * arrange.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Common;
using System.Linq;

namespace ZenreVex.Common
{
    public class StackingGrid : Grid
    {
        List<UIElement>[][] items;

        protected override Size MeasureOverride(Size constraint)
        {
            // With no row or column definitions there is still one row and one column, so every
            // child lands in cell 0, 0.
            items = new List<UIElement>[Math.Max(1, RowDefinitions.Count)][];

            for (int i = 0; i < items.Length; i++)
                items[i] = new List<UIElement>[Math.Max(1, ColumnDefinitions.Count)];

            Size size = new Size(double.PositiveInfinity, double.PositiveInfinity);
            foreach (UIElement child in Children)
            {
                int row = GetRow(child);
                int column = GetColumn(child);
                // A Row or Column past the definitions is clamped to the last one. For example,
                // Row 5 in a grid with two rows goes to row 1.
                if (row >= items.Length)
                    row = items.Length - 1;
                if (column >= items[row].Length)
                    column = items[row].Length - 1;


                var box = items[row][column];
                if (box == null)
                    items[row][column] = new List<UIElement>() { child };
                else
                    box.Add(child);
                child.Measure(size);
            }

            Size totalSize = new Size();
            for (int rowNum = 0; rowNum < items.Length; rowNum++)
            {
                Size rowSize = new Size();
                for (int columnNum = 0; columnNum < items[rowNum].Length; columnNum++)
                {
                    var box = items[rowNum][columnNum];
                    if (box != null)
                    {
                        // A cell counts as wide as its children added together, and a row as tall as its
                        // tallest child. For example, cells holding widths {30, 50} and {20} make
                        // a row 100 wide.
                        rowSize.Width += box.Sum(x => x.DesiredSize.Width);
                        rowSize.Height = Math.Max(rowSize.Height, box.MaxOrDefault(x => x.DesiredSize.Height));
                    }

                }
                totalSize.Height += rowSize.Height;
                totalSize.Width = Math.Max(totalSize.Width, rowSize.Width);

            }
            return totalSize; 
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double y = 0;
            double maxWidth = 0;
            for (int rowNum = 0; rowNum < items.Length; rowNum++)
            {
                // Children are placed in column order, and within a cell in the order they appear
                // in Children.
                var row = items[rowNum].NotNull().SelectMany(x => x).NotNull();
                Size rowSize = new Size(0, row.MaxOrDefault(x => x.DesiredSize.Height));
                // A row with no children, or whose tallest child has zero height, is skipped: its
                // children are not arranged and it adds no height.
                if (rowSize.Height > 0)
                {
                    foreach (UIElement child in row)
                    {
                        // Each child gets its desired width and the full row height, starting
                        // where the previous child ended. Column widths from the definitions play
                        // no part.
                        child.Arrange(new Rect(rowSize.Width, y, child.DesiredSize.Width, rowSize.Height));
                        rowSize.Width += child.DesiredSize.Width;
                    }

                    y += rowSize.Height;
                    maxWidth = Math.Max(maxWidth, rowSize.Width);
                }


            }
            // The result is the widest row by the summed row heights, whatever arrangeSize was
            // offered.
            return new Size(maxWidth, y);
        }
    }
}
