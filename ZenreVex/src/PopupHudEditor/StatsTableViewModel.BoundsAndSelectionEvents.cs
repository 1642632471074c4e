/*
 * Computes the grid geometry of a stats table and keeps cell selection, focus, selection borders
 * and postflop diagram drops in sync. Column widths and row heights come from the measured
 * ActualWidth and ActualHeight of cells. These are summed into cell, column and row rectangles
 * that are tested against an area. Cell selection events keep SelectedCells current, and its
 * change handler refreshes the empty flag and the display-options marker. Dragging a diagram
 * highlights its target cells, and dropping grows the table if needed, merges those cells and puts
 * the diagram in the result, all inside one undo transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver,
        IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        #region helper methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatsTableCellViewModel GetTopRightCell(IList<StatsTableCellViewModel> cells)
        {
            // Min throws on an empty list, so callers must pass at least one cell. Among the cells
            // in the topmost row, the one with the largest Column wins.
            var top = cells.Min(c => c.Row);
            return cells.Where(c => c.Row == top)
                        .WithMaxValue(c => c.Column);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDisplayOptionsMarkerOnSelection()
        {
            // Runs only for selections of 1 to 99 cells. The marker goes on the top-right selected
            // cell only when the first cell's display options are non-default and every selected
            // cell has options equal to them.
            if (SelectedCells.Count >= 1 && SelectedCells.Count < 100)
            {
                FoldCells(SelectedCells);
                var firstOptions = SelectedCells[0].DisplayOptions.GetModel();
                if (!firstOptions.IsDefault() && !SelectedCells.Any(cell => !cell.DisplayOptions.GetModel().Equals(firstOptions)))
                {
                    GetTopRightCell(SelectedCells).IsDisplayOptionsMarkerShown = true;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSelectionBorders()
        {
            // The map is indexed [column][row], not [row][column]. A cell only marks its own
            // starting position, so spanned positions stay false.
            var selectedMap = new bool[ColumnsCount][];
            for (int i = 0; i < ColumnsCount; i++)
            {
                selectedMap[i] = new bool[RowsCount];
            }

            foreach (StatsTableCellViewModel cell in SelectedCells.Where(CanMarkSelectedCell))
            {
                selectedMap[cell.Column][cell.Row] = true;
            }

            foreach (var cell in SelectedCells.Where(CanSetSelectionBorder))
            {
                int row = cell.Row;
                int column = cell.Column;
                // A side gets thickness 1 at the table edge or where the neighbouring position is
                // unselected, and 0 where it touches another selection. Example: selecting (0,0)
                // and (1,0) in a 3x2 table gives cell (0,0) the thickness (1,1,0,1).
                double left = column == 0 || !selectedMap[column - 1][row] ? 1 : 0;
                double top = row == 0 || !selectedMap[column][row - 1] ? 1 : 0;
                double right = column == ColumnsCount - 1 || !selectedMap[column + 1][row] ? 1 : 0;
                double bottom = row == RowsCount - 1 || !selectedMap[column][row + 1] ? 1 : 0;

                cell.SelectionBorderThickness = new Thickness(left, top, right, bottom);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetColumnActualWidth(int column)
        {
            var minSpan = int.MaxValue;
            var minSpanActualWidth = 0.0;
            // The first single-span cell in the column gives the width directly. Otherwise the
            // width of the cell with the smallest span is used, which covers that cell's whole
            // span. Example: spans 3 (90) and 2 (60) give 60. A column with no starting cells
            // gives 0.
            foreach (var cell in Cells.Where(c => c.Column == column))
            {
                if (cell.ColumnSpan == 1)
                {
                    return cell.ActualWidth;
                }
                else if (cell.ColumnSpan < minSpan)
                {
                    minSpan = cell.ColumnSpan;
                    minSpanActualWidth = cell.ActualWidth;
                }
            }
            return minSpanActualWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetColumnsActualWidth(int startColumn, int columnSpan)
        {
            double width = 0;
            // Each column is measured on its own, so a span of n costs n scans of Cells.
            for (int col = startColumn; col < startColumn + columnSpan; col++)
            {
                width += GetColumnActualWidth(col);
            }
            return width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetRowActualHeight(int row)
        {
            var minSpan = int.MaxValue;
            var minSpanActualHeight = 0.0;
            // Same rule as for columns: a single-span cell's height wins, otherwise the smallest
            // span's height is used, and 0 when no cell starts in the row.
            foreach (var cell in Cells.Where(c => c.Row == row))
            {
                if (cell.RowSpan == 1)
                {
                    return cell.ActualHeight;
                }
                else if (cell.RowSpan < minSpan)
                {
                    minSpan = cell.RowSpan;
                    minSpanActualHeight = cell.ActualHeight;
                }
            }
            return minSpanActualHeight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetRowsActualHeight(int startRow, int rowSpan)
        {
            double height = 0;
            for (int row = startRow; row < startRow + rowSpan; row++)
            {
                height += GetRowActualHeight(row);
            }
            return height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetCellBounds(StatsTableCellViewModel cell)
        {
            // The origin is the sum of the widths of the preceding columns and the heights of the
            // preceding rows. The size is the cell's own measured size, so a spanning cell's size
            // is not rebuilt from column widths.
            double x = 0, y = 0;
            for (int i = 0; i < cell.Column; i++)
            {
                x += GetColumnActualWidth(i);
            }
            for (int i = 0; i < cell.Row; i++)
            {
                y += GetRowActualHeight(i);
            }
            return new Rect(x, y, cell.ActualWidth, cell.ActualHeight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDefaultActualSize()
        {
            ActualHeight = 0;
            ActualWidth = 0;
            // Clears the table's measured size and every cell's, so bounds read before the next
            // layout pass are computed from zeros.
            Cells.ForEach(ResetCellActualSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetColumnBounds(int column)
        {
            double x = 0; for (int i = 0; i < column; i++) x += GetColumnActualWidth(i);
            // A column rectangle spans the full table height and a row rectangle the full table
            // width, so intersection tests only depend on the position along one axis.
            return new Rect(x, 0, GetColumnActualWidth(column), ActualHeight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetRowBounds(int row)
        {
            double y = 0; for (int i = 0; i < row; i++) y += GetRowActualHeight(i);
            return new Rect(0, y, ActualWidth, GetRowActualHeight(row));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsColumnIntersectsWith(int col, Rect area)
        {
            return area.IntersectsWith(GetColumnBounds(col));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRowIntersectsWith(int row, Rect area)
        {
            return area.IntersectsWith(GetRowBounds(row));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<StatsTableCellViewModel> GetCellsIntersectingWith(Rect area)
        {
            // The query is deferred: bounds are recomputed each time the result is enumerated,
            // from the sizes measured at that moment.
            return from cell in Cells
                   let cellBounds = GetCellBounds(cell)
                   where area.IntersectsWith(cellBounds)
                   select cell;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBorderToSelectedCells(BorderOptions borderOptions, Template<BorderOptions> template)
        {
            // Wrapping the loop in one transaction lets a single undo revert the border change on
            // every selected cell. Thickness per cell depends on the whole selection, and
            // template.Value is used for it when borderOptions is null.
            using (new UndoTransaction(UndoRedoManager, $"{nameof(SetBorderToSelectedCells)}"))
                foreach (StatsTableCellViewModel cell in SelectedCells)
                {
                    cell.SetBorder(
                        StatsTableBorderHelper.GetBorderThickness(cell, SelectedCells, borderOptions ?? template.Value),
                        borderOptions,
                        template);
                }
        }

        #endregion

        #region events

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatsTableCell_OnSelected(StatsTableCellViewModel a)
        {
            // Keeps SelectedCells matching the cell's IsSelected flag, with no duplicates added
            // and no error for a missing cell.
            if (a.IsSelected)
            {
                SelectedCells.AddIfNotContains(a);
            }
            else
            {
                SelectedCells.RemoveIfExists(a);
            }
            // Without a focused cell, a fresh alignment dialog is created and subscribed,
            // replacing whichever one was shown.
            if (FocusedCell == null)
            {
                SetupAlignmentDialog();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatsTableCell_OnFocused(StatsTableCellViewModel a)
        {
            // Only the previous cell's flag is cleared here. The new cell joins the selection and
            // supplies its own alignment dialog.
            if (FocusedCell != null && FocusedCell.IsFocused)
            {
                FocusedCell.IsFocused = false;
            }
            FocusedCell = a;
            SelectedCells.AddIfNotContains(a);
            AlignmentDialog = a.AlignmentDialog;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatsTableCell_OnUnselected(StatsTableCellViewModel a)
        {
            // Unselecting any other cell leaves FocusedCell unchanged.
            if (a == FocusedCell)
            {
                FocusedCell = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectedCells_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Fires on every add or remove, so the marker check reruns after each single-cell
            // selection change.
            IsSelectionEmpty = SelectedCells.Count == 0;
            UpdateDisplayOptionsMarkerOnSelection();
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FoldCells(IEnumerable<StatsTableCellViewModel> cells)
        {
            cells.ForEach(cell => cell.IsFold = true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsCellsMakeRectangle(IList<StatsTableCellViewModel> cells)
        {
            // Zero or one cell never counts as a rectangle. The bounding box below uses each
            // cell's span for its far edge.
            if (cells.Count <= 1) return false;
            int minColumn = int.MaxValue;
            int minRow = int.MaxValue;
            int maxColumn = 0;
            int maxRow = 0;
            foreach (StatsTableCellViewModel cell in cells)
            {
                if (cell.Column < minColumn)
                {
                    minColumn = cell.Column;
                }
                if (cell.Row < minRow)
                {
                    minRow = cell.Row;
                }
                if (cell.Column + cell.ColumnSpan - 1 > maxColumn)
                {
                    maxColumn = cell.Column + cell.ColumnSpan - 1;
                }
                if (cell.Row + cell.RowSpan - 1 > maxRow)
                {
                    maxRow = cell.Row + cell.RowSpan - 1;
                }
            }
            if (maxColumn - minColumn < 0 || maxRow - minRow < 0)
            {
                return false;
            }
            // Every position in the box must hold a cell that starts there. Example:
            // (0,0),(1,0),(0,1),(1,1) passes, but removing (1,1) fails here.
            for (int column = minColumn; column <= maxColumn; column++)
            {
                for (int row = minRow; row <= maxRow; row++)
                {
                    if (!cells.Any(c => c.Column == column && c.Row == row))
                    {
                        return false;
                    }
                }
            }
            // Any merged cell makes the result false even when the grid is fully covered.
            return cells.All(c => c.ColumnSpan == 1 && c.RowSpan == 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupAlignmentDialog()
        {
            AlignmentDialog = new AlignmentDialogViewModel();
            AlignmentDialog.AlignmentChanged += AlignmentDialog_AlignmentChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatsTableCell_OnContentChanged(StatsTableCellViewModel a)
        {
        }

        #region IDropReceiver

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnDragOver(PostflopDiagramDragInfo dragInfo)
        {
            // The rectangle is recomputed on each drag-over. Cells leaving it lose their
            // highlight, and gxu keeps the current set for the next call. The method always
            // accepts the drag.
            IntRect rect = GetCellsToInsertPostlopDiagram(dragInfo);
            var cellsToHighlight = GetCells(rect).ToList();
            cellsToHighlight.ForEach(c => c.IsSelectionHighlighted = true);
            gxu.Where(c => cellsToHighlight.All(c1 => c1 != c))
               .ForEach(c => c.IsSelectionHighlighted = false);
            gxu = cellsToHighlight;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Receive(PostflopDiagramDragInfo dragInfo)
        {
            using (var transaction = new UndoTransaction(UndoRedoManager, "ReceivePostlopDiagram"))
            {
                IntRect rect = GetCellsToInsertPostlopDiagram(dragInfo);
                // The table grows one column or row at a time, each call passing the last index,
                // until its count reaches the rectangle's width or height. This ensures the cells
                // inside the rectangle exist before they are merged.
                while (ColumnsCount < rect.Width)
                {
                    AddColumn(ColumnsCount - 1);
                }
                while (RowsCount < rect.Height)
                {
                    AddRow(RowsCount - 1);
                }
                StatsTableCellViewModel cellViewModel = MergeCells(GetCells(rect).ToList());
                // The diagram is placed in the single cell returned by the merge. Highlights from
                // the drag are then cleared, and the cell is stretched with zero padding so the
                // diagram fills it.
                cellViewModel.SetContent(new PostflopDiagramCellContentViewModel(dragInfo.Diagram, cellViewModel, UndoRedoManager, true));
                gxu.ForEach(c => c.IsSelectionHighlighted = false);
                cellViewModel.SetAlignment(HorizontalAlignment.Stretch, VerticalAlignment.Stretch);
                cellViewModel.SetPadding(new Thickness());
            }
        }

        #endregion
    }
}
