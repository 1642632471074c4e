/*
 * Draws thin outlines around the control and each child cell of a dynamic grid, using a
 * configurable brush and thickness. Each arrange pass requests a re-render, so the outlines follow
 * changing column widths and row heights. Rendering first computes the start offset of every
 * column and row. It then strokes a rectangle at each child's offset, sized to that child's
 * rendered size, and logs and skips children whose row or column index falls outside the
 * definitions. Two empty partial user-control classes are also declared here.
 */
using Common;
using ZenreVex.Common;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.PopupHudEditor
{
    public class StatsTableGrid : DynamicGrid
    {
        public static readonly DependencyProperty GridBrushProperty =
            DependencyProperty.Register("GridBrush", typeof(Brush), typeof(StatsTableGrid), new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// Default 0.4; OnRender draws with a pen half this wide.
        /// </summary>
        public static readonly DependencyProperty GridThicknessProperty =
            DependencyProperty.Register("GridThickness", typeof(double), typeof(StatsTableGrid), new PropertyMetadata(0.4));

        public Brush GridBrush
        {
            get { return (Brush)GetValue(GridBrushProperty); }
            set { SetValue(GridBrushProperty, value); }
        }

        public double GridThickness
        {
            get { return (double)GetValue(GridThicknessProperty); }
            set { SetValue(GridThicknessProperty, value); }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var result = base.ArrangeOverride(arrangeSize);
            // Column and row sizes are only final after arranging, so the outlines are redrawn
            // each time layout runs.
            InvalidateVisual();
            return result;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // With the default thickness of 0.4, the pen is 0.2 wide.
            var outlinePen = new Pen(GridBrush, GridThickness / 2);

            // Draw background to force hit testing on entire control
            dc.DrawRectangle(Brushes.Transparent, outlinePen, new Rect(0, 0, RenderSize.Width, RenderSize.Height));

            // Create arrays to store column and row locations
            var colPositions = new double[ColumnDefinitions.Count];
            var rowPositions = new double[RowDefinitions.Count];

            // Determine column locations
            double colPosition = 0;
            // Each entry is the sum of the actual widths of all earlier columns, so widths 50 and
            // 30 give positions 0 and 50.
            for (var i = 0; i < colPositions.Length; i++)
            {
                colPositions[i] = colPosition;
                colPosition += ColumnDefinitions[i].ActualWidth;
            }

            // Determine row locations
            double rowPosition = 0;
            for (var i = 0; i < rowPositions.Length; i++)
            {
                rowPositions[i] = rowPosition;
                rowPosition += RowDefinitions[i].ActualHeight;
            }

            // Render cell boundaries
            foreach (UIElement cell in Children)
            {
                // Get the cell's row and column
                var cellColumn = GetColumn(cell);
                var cellRow = GetRow(cell);

                // A child's column or row index can exceed the defined columns or rows; such cells
                // are logged as a warning and skipped rather than indexing past the array.
                if (colPositions.Length <= cellColumn)
                {
                    LogSessions.Main.LogErrorUnqiue($"in StatsTableGrid.OnRender, cell.Column = {cellColumn} is out of possible range {colPositions.Length}", null, Gurock.SmartInspect.Level.Warning);
                    continue;
                }

                if (rowPositions.Length <= cellRow)
                {
                    LogSessions.Main.LogErrorUnqiue($"in StatsTableGrid.OnRender, cell.Row = {cellRow} is out of possible range {rowPositions.Length}", null, Gurock.SmartInspect.Level.Warning);
                    continue;
                }

                // The rectangle takes the cell's own render size, not its column width or row
                // height, so the outline matches the child's size rather than its slot.
                dc.DrawRectangle(null, outlinePen, new Rect(new Point(colPositions[cellColumn], rowPositions[cellRow]), cell.RenderSize));
            }

            base.OnRender(dc);
        }
    }

    public partial class BadgeCellPropertiesView : System.Windows.Controls.UserControl
    {
    }

    public partial class ExpressionStatCellPropertiesView : System.Windows.Controls.UserControl
    {
    }
}
