/*
 * Edits the cells of a stats table grid, where each cell has a column, a row and a span. Cells can
 * be shifted, inserted, removed, merged and unmerged, and each change pushes its inverse call onto
 * UndoRedoManager so that undo replays the opposite operation. InsertCell and RemoveCell are the
 * core pair: inserting wires the cell's focus, selection, display-option and highlight events and
 * sets its Parent, while removing unhooks those events and drops the cell from HighlightedCells.
 * AddCell, ReplaceCell, MergeCells and UnmergeCells are built on that pair, and merge and unmerge
 * wrap their steps in an UndoTransaction so they undo as one step. Range queries match cells whose
 * span overlaps a rectangle, and the resize handlers spread size deltas over each cell's padding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        /// <summary>
        /// Moves each cell whose top-left position is at or past (startColumn, startRow) by (dx,
        /// dy). The undo shifts from the moved origin by the negated deltas. For example, a shift
        /// from (2,1) by (1,0) moves a cell at column 2 to column 3, and undo shifts from (3,1) by
        /// (-1,0).
        /// </summary>
        public void ShiftCells(int startColumn, int startRow, int dx, int dy)
        {
            UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(st => st.ShiftCells(startColumn + dx, startRow + dy, -dx, -dy)), this, "");

            // Only the top-left Column and Row are tested, so a cell that starts before
            // startColumn but spans across it stays in place.
            foreach (var cell in Cells.Where(q => q.Column >= startColumn && q.Row >= startRow))
            {
                cell.Column += dx;
                cell.Row += dy;
            }
        }

        /// <summary>
        /// A null cell is ignored and pushes no undo step.
        /// </summary>
        public void RemoveCell(StatsTableCellViewModel cell)
        {
            if (cell != null)
            {
                // The list position is taken before removal so that undo puts the cell back at the
                // same index.
                var index = Cells.IndexOf(cell);

                gxp(cell);
                cell.IsSelected = false;
                Cells.Remove(cell);
                cell.GotFocus -= OnCellSelected;
                cell.LostFocus -= OnCellDeselected;
                cell.Selected -= OnCellSelectionChanged;
                cell.Unselected -= OnCellSelectionChanged;
                cell.DisplayOptionsChanged -= OnDisplayOptionChanged;
                cell.IsHighLightedChanged -= OnHighlightChanged;

                HighlightedCells.RemoveIfExists(cell);
                gxu.RemoveIfExists(cell);

                // The undo step reinserts the cell and pushes its removal, which redo runs. It is
                // pushed only after the cell is fully detached.
                UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(d => d.InsertCell(index, cell, true)), this, "");

                gxt(cell);
            }
        }

        /// <summary>
        /// For a 1x1 cell this is a plain RemoveCell that returns an empty list. For a spanning
        /// cell, each grid position it covered gets a new blank cell first, except positions at or
        /// before both maxRemovingColumn and maxRemovingRow. For example, a 2x2 cell at (1,1) with
        /// maxima (1,1) yields new cells at (1,2), (2,1) and (2,2).
        /// </summary>
        public List<StatsTableCellViewModel> RemoveCellConsiderSpan(StatsTableCellViewModel cellToRemove, int maxRemovingColumn, int maxRemovingRow)
        {
            var removeCellsInsteadOfSelected = new List<StatsTableCellViewModel>();
            if (cellToRemove.ColumnSpan == 1 && cellToRemove.RowSpan == 1)
                RemoveCell(cellToRemove);
            else
            {
                for (int column = cellToRemove.Column; column <= cellToRemove.Column + cellToRemove.ColumnSpan - 1; column++)
                    for (int row = cellToRemove.Row; row <= cellToRemove.Row + cellToRemove.RowSpan - 1; row++)
                    {
                        if (column <= maxRemovingColumn && row <= maxRemovingRow)
                            continue;
                        // Each filler cell is added with its own undo step and returned so the
                        // caller can act on it.
                        removeCellsInsteadOfSelected.Add(AddCell(CreateNewCell(column, row), true));

                    }
                RemoveCell(cellToRemove);
            }
            return removeCellsInsteadOfSelected;
        }




        /// <summary>
        /// Appends at the end of Cells, the one index InsertCell always accepts.
        /// </summary>
        public StatsTableCellViewModel AddCell(StatsTableCellViewModel cell, bool pushUndo = true)
        {
            return InsertCell(Cells.Count, cell, pushUndo);
        }

        /// <summary>
        /// An index outside 0..Cells.Count is silently ignored: the cell is returned without being
        /// inserted, hooked up or pushed to undo. The undo step is RemoveCell, which pushes the
        /// reinsertion in turn and so forms the redo.
        /// </summary>
        public StatsTableCellViewModel InsertCell(int index, StatsTableCellViewModel cell, bool pushUndo = true)
        {
            if (Cells.Count >= index && index >= 0)
            {
                if (pushUndo)
                    UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(d => d.RemoveCell(cell)), this, "");

                cell.GotFocus += OnCellSelected;
                cell.LostFocus += OnCellDeselected;
                cell.Selected += OnCellSelectionChanged;
                cell.Unselected += OnCellSelectionChanged;
                cell.DisplayOptionsChanged += OnDisplayOptionChanged;
                cell.IsHighLightedChanged += OnHighlightChanged;

                Cells.Insert(index, cell);
                cell.Parent = this;

                gxt(cell);
            }
            return cell;
        }


        /// <summary>
        /// The top-left cell is the one with the smallest Column+Row, and the bottom-right is the
        /// one with the largest Column+ColumnSpan+Row+RowSpan. If IsCellsMakeRectangle rejects the
        /// set, nothing changes, but the top-left candidate is still returned.
        /// </summary>
        public StatsTableCellViewModel MergeCells(List<StatsTableCellViewModel> cells)
        {
            var topLeftCell = cells.WithMinValue(q => q.Column + q.Row);
            if (IsCellsMakeRectangle(cells))
            {
                using (new UndoTransaction(UndoRedoManager, "Merge cells"))
                {
                    var bottomRightCell = cells.WithMaxValue(q => q.Column + q.ColumnSpan
                      + q.Row + q.RowSpan);
                    // The spans run from the top-left cell to the far edge of the bottom-right
                    // cell. For example, a top-left cell at (1,1) and a 1x1 bottom-right cell at
                    // (2,3) give a column span of 2+1-1-1+1 = 2 and a row span of 3+1-1-1+1 = 3.
                    topLeftCell.SetColumnSpan(bottomRightCell.Column + bottomRightCell.ColumnSpan - 1 - topLeftCell.Column + 1);
                    topLeftCell.SetRownSpan(bottomRightCell.Row + bottomRightCell.RowSpan - 1 - topLeftCell.Row + 1);

                    // Removing every other cell inside the transaction lets a single undo restore
                    // them all along with the old spans.
                    cells.Where(q => q != topLeftCell).
                        ForEach(RemoveCell);
                }
            }
            return topLeftCell;

        }



        /// <summary>
        /// Only spanning cells are processed, and 1x1 cells in the input are neither changed nor
        /// returned. Passing the cell's own column and row as the maxima fills every covered
        /// position except the top-left one. The result holds the filler cells and the shrunk
        /// original cells.
        /// </summary>
        public List<StatsTableCellViewModel> UnmergeCells(IList<StatsTableCellViewModel> cells)
        {
            using (new UndoTransaction(UndoRedoManager, "UnmergeCells"))
            {
                var resultCells = new List<StatsTableCellViewModel>();
                foreach (var cell in cells.Where(q => q.RowSpan != 1 || q.ColumnSpan != 1))
                {
                    resultCells.AddRange(RemoveCellConsiderSpan(cell, cell.Column, cell.Row));
                    cell.SetColumnSpan(1);
                    cell.SetRownSpan(1);
                    // RemoveCellConsiderSpan took the cell out of Cells, so it is reinserted at
                    // 1x1 size near its grid neighbours.
                    InsertCell(GetEstimatedCellIndex(cell.Column, cell.Row), cell, true);
                    resultCells.Add(cell);
                }
                return resultCells;
            }
        }

        /// <summary>
        /// Returns the index just after the first cell in the same column whose span ends directly
        /// above the row. For row 0, it instead returns the index after a cell in the previous
        /// column that extends past RowsCount. If neither matches, it returns Cells.Count. For
        /// example, a cell at (2,0) with RowSpan 2 at index 5 gives 6 when asked for (2,2).
        /// </summary>
        public int GetEstimatedCellIndex(int column, int row)
        {
            var index = 0;
            foreach (var cell in Cells)
            {
                if (column == cell.Column && row == cell.Row + cell.RowSpan)
                    return index + 1;

                if (cell.Row + cell.RowSpan > RowsCount && row == 0 && column == cell.Column + 1)
                    return index + 1;

                index++;
            }
            return Cells.Count;

        }


        public StatsTableCellViewModel GetCell(int column, int row)
        {
            // Matches the first cell whose spanned area covers the position; returns null when
            // none does.
            return Cells.FirstOrDefault(q => q.Column <= column && q.Column + q.ColumnSpan - 1 >= column && q.Row <= row && q.Row + q.RowSpan - 1 >= row);
        }

        public StatsTableCellViewModel ReplaceCell(StatsTableCellViewModel cell)
        {
            // The matches are copied to a list first because RemoveCell changes Cells while they
            // are being removed.
            GetCells(new IntRect(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan)).ToList().ForEach(RemoveCell);

            AddCell(cell, true);
            return cell;
        }

        public void SelectCell(int column, int row, bool toSelect = true)
        {
            SelectCell(GetCell(column, row), toSelect);
        }

        public void SelectCell(StatsTableCellViewModel cell, bool toSelect = true)
        {
            cell.IsSelected = toSelect;
        }

        /// <summary>
        /// Uses the same per-axis overlap test as GetCells and sets IsSelected on every match.
        /// </summary>
        public void SelectCells(int minColumn, int minRow, int maxColumn, int maxRow, bool toSelect = true)
        {
            Cells.Where(q => ((q.Column <= minColumn && minColumn <= q.Column + q.ColumnSpan - 1)
                ||
            (minColumn <= q.Column && q.Column + q.ColumnSpan - 1 <= maxColumn)
             ||
            (q.Column <= maxColumn && maxColumn <= q.Column + q.ColumnSpan - 1)) &&
            ((q.Row <= minRow && minRow <= q.Row + q.RowSpan - 1)
           ||
           (minRow <= q.Row && q.Row + q.RowSpan - 1 <= maxRow)
            ||
           (q.Row <= maxRow && maxRow <= q.Row + q.RowSpan - 1))).ToList().
            ForEach(q => q.IsSelected = toSelect);
        }

        public IEnumerable<StatsTableCellViewModel> GetCells(IntRect bounds)
        {
            // Right and Bottom are each reduced by one to give the inclusive maximum column and
            // row that the other overload expects.
            return GetCells(bounds.X, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
        }

        /// <summary>
        /// On each axis a cell matches if its span covers the minimum, lies wholly inside the
        /// range, or covers the maximum. For example, with columns 2..4, a cell at column 1
        /// spanning 2 matches because it covers column 2.
        /// </summary>
        public IEnumerable<StatsTableCellViewModel> GetCells(int minColumn, int minRow, int maxColumn, int maxRow)
        {
            return Cells.Where(q => ((q.Column <= minColumn && minColumn <= q.Column + q.ColumnSpan - 1)
                || (minColumn <= q.Column && q.Column + q.ColumnSpan - 1 <= maxColumn)
                || (q.Column <= maxColumn && maxColumn <= q.Column + q.ColumnSpan - 1))

            && ((q.Row <= minRow && minRow <= q.Row + q.RowSpan - 1)
                || (minRow <= q.Row && q.Row + q.RowSpan - 1 <= maxRow)
                || (q.Row <= maxRow && maxRow <= q.Row + q.RowSpan - 1)));
        }

        /// <summary>
        /// Each selected cell is deselected from a copy of the list, and then the list itself is
        /// emptied.
        /// </summary>
        public void UnselectAllCells()
        {
            SelectedCells.ToList().ForEach(q => q.IsSelected = false);
            SelectedCells.Clear();
        }




        /// <summary>
        /// Every side of each cell's padding changes by minus half the delta divided by the column
        /// or row count. For example, widthDelta 40 with 4 columns takes 5 off both the left and
        /// right padding.
        /// </summary>
        public void OnSizeChanged(double widthDelta, double heightDelta)
        {
            foreach (var cell in Cells)
            {
                var padding = cell.Padding.Shift(
                    -widthDelta / 2 / ColumnsCount, -heightDelta / 2 / RowsCount,
                    -widthDelta / 2 / ColumnsCount, -heightDelta / 2 / RowsCount);

                // A shift that would make any padding negative is dropped for that cell.
                if (padding.IsPositive())
                    cell.Padding = padding;
            }
        }

        /// <summary>
        /// Only the padding on the dragged side changes. For example, a Left drag of 20 with 2
        /// columns takes 5 off each cell's left padding.
        /// </summary>
        public void OnWidthChanged(double widthDelta, Directions draggingSide)
        {
            foreach (var cell in Cells)
            {
                var padding = cell.Padding.Shift(
                    draggingSide == Directions.Left ? -widthDelta / 2 / ColumnsCount : 0, 0,
                    draggingSide == Directions.Right ? -widthDelta / 2 / ColumnsCount : 0, 0);
                if (padding.IsPositive())
                    cell.Padding = padding;
            }
        }

        /// <summary>
        /// Mirrors OnWidthChanged, but for the top and bottom padding divided by RowsCount.
        /// </summary>
        public void OnHeightChanged(double heightDelta, Directions draggingSide)
        {
            foreach (var cell in Cells)
            {
                var padding = cell.Padding.Shift(0, draggingSide == Directions.Top ? -heightDelta / 2 / RowsCount : 0, 0,
                    draggingSide == Directions.Bottom ? -heightDelta / 2 / RowsCount : 0);
                if (padding.IsPositive())
                    cell.Padding = padding;
            }
        }

        /// <summary>
        /// Builds a 1x1 cell with empty text content; the cell is not added to Cells.
        /// </summary>
        public StatsTableCellViewModel CreateNewCell(int column, int row)
        {
            return new StatsTableCellViewModel(this, new StatsTableCell(column, row, new TextCellContent()), UndoRedoManager, false);
        }

        /// <summary>
        /// Returns the cells spanning more than one column or row.
        /// </summary>
        public IEnumerable<StatsTableCellViewModel> GetWideCells()
        {
            return Cells.Where(q => q.RowSpan != 1 || q.ColumnSpan != 1);
        }

        public void SetColumnsCount(int count)
        {
            // The value from before the change is captured so that undo restores it, pushing the
            // redo in turn.
            int buf = gxy;
            UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(d => d.SetColumnsCount(buf)), this, "");
            ColumnsCount = count;
        }

        public void SetRowsCount(int count)
        {
            // The old value is captured so that undo restores it, as in SetColumnsCount.
            int buf = gxx;
            UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(d => d.SetRowsCount(buf)), this, "");
            RowsCount = count;
        }

        /// <summary>
        /// Returns true when every cell with its first or last column in range and its first or
        /// last row in range has null Content, and true when no cell matches. A cell whose span
        /// reaches past both ends of the range on an axis is not tested.
        /// </summary>
        public Boolean IsCellsDefault(int startColumn, int startRow, int endColumn, int endRow)
        {
            return Cells.Where(q =>

                    (
                    (startColumn <= q.Column && q.Column <= endColumn) ||
                    (startColumn <= q.Column + q.ColumnSpan - 1 && q.Column + q.ColumnSpan - 1 <= endColumn)) &&

                  ((startRow <= q.Row && q.Row <= endRow) ||
                   (startRow <= q.Row + q.RowSpan - 1 && q.Row + q.RowSpan - 1 <= endRow))

                    ).
                All(cl => cl.Content == null);

        }

        /// <summary>
        /// Focuses the cell covering the position and returns it.
        /// </summary>
        public StatsTableCellViewModel FocusCell(int column, int row)
        {
            var statsTableCellViewModel = GetCell(column, row);
            statsTableCellViewModel.IsFocused = true;
            return statsTableCellViewModel;
        }
    }
}
