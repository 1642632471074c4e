using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Follows the resizing of a postflop diagram in a stats table: while it is dragged the cells
    /// its new bounds reach are highlighted, and when it is dropped the diagram's cell is merged
    /// anew to cover just those cells.
    /// </summary>
    public class PostflopDiagramCellDragObserver : IDragObserver
    {
        private readonly PostflopDiagramCellContentViewModel diagram;

        public PostflopDiagramCellDragObserver(PostflopDiagramCellContentViewModel diagram)
        {
            this.diagram = diagram;
        }

        public void OnDragStarted()
        {
            diagram.HighlightingRectBounds = new RectViewModel(new Rect());
        }

        /// <summary>
        /// The highlight covers the columns and rows the diagram's bounds reach, relative to its
        /// cell.
        /// </summary>
        public void OnDragDelta()
        {
            StatsTableViewModel table = diagram.ParentCell.ParentTable;
            Rect cellBounds = table.GetCellBounds(diagram.ParentCell);
            Rect targetBounds = GetBounds(table, GetTargetCells(table, cellBounds));
            targetBounds.Offset(-cellBounds.X, -cellBounds.Y);
            diagram.HighlightingRectBounds = new RectViewModel(targetBounds);
        }

        /// <summary>
        /// Wide cells the diagram now reaches are unmerged first, so the cells it covers can be
        /// merged into one; the diagram moves to that cell and the cell it leaves becomes empty.
        /// </summary>
        public void OnDragCompleted()
        {
            StatsTableCellViewModel oldCell = diagram.ParentCell;
            StatsTableViewModel table = oldCell.ParentTable;
            IntRect target = GetTargetCells(table, table.GetCellBounds(oldCell));
            if (target.Width == 0 || target.Height == 0
                || (target.X == oldCell.Column && target.Y == oldCell.Row && target.Width == oldCell.ColumnSpan && target.Height == oldCell.RowSpan))
                return;

            table.UnmergeCells(table.GetCells(target).Where(x => x.IsWide()).ToList());
            var cells = table.GetCells(target).ToList();
            StatsTableCellViewModel newCell = cells.Count == 1 ? cells[0] : table.MergeCells(cells);

            if (newCell != oldCell)
            {
                if (table.Cells.Contains(oldCell))
                    oldCell.SetTextContent(null);
                newCell.SetContent(diagram);
                diagram.SetParentCell(newCell);
            }
            newCell.SetAlignment(HorizontalAlignment.Stretch, VerticalAlignment.Stretch);
            newCell.SetPadding(new Thickness());
        }

        /// <summary>
        /// The columns and rows whose area the diagram's bounds share, the bounds being relative to
        /// the cell at cellBounds.
        /// </summary>
        private IntRect GetTargetCells(StatsTableViewModel table, Rect cellBounds)
        {
            RectViewModel bounds = diagram.ResizingContainerBounds;
            var area = new Rect(cellBounds.X + bounds.X, cellBounds.Y + bounds.Y, bounds.Width, bounds.Height);
            var columns = Enumerable.Range(0, table.ColumnsCount).Where(x => table.GetColumnBounds(x).OverlayedBy(area)).ToList();
            var rows = Enumerable.Range(0, table.RowsCount).Where(x => table.GetRowBounds(x).OverlayedBy(area)).ToList();
            if (columns.Count == 0 || rows.Count == 0)
                return new IntRect(0, 0, 0, 0);

            return new IntRect(columns.Min(), rows.Min(), columns.Max() - columns.Min() + 1, rows.Max() - rows.Min() + 1);
        }

        private static Rect GetBounds(StatsTableViewModel table, IntRect cells)
        {
            if (cells.Width == 0 || cells.Height == 0)
                return new Rect();

            Rect topLeft = Rect.Intersect(table.GetColumnBounds(cells.X), table.GetRowBounds(cells.Y));
            Rect bottomRight = Rect.Intersect(table.GetColumnBounds(cells.Right - 1), table.GetRowBounds(cells.Bottom - 1));
            return Rect.Union(topLeft, bottomRight);
        }
    }
}
