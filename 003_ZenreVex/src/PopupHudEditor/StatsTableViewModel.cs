using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Buffer = ZenreVex.Common.Buffer;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<Model.StatsTable>, IDropReceiver<PostflopDiagramDragInfo>,
        IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddPostflopDiagramExecute()
        {
            PostflopDiagramDragInfo info;
            // A clone of the last used diagram settings is dropped at the focused cell, the same
            // as a drag and drop onto it.
            info = ConfigPopupHudEditor.I.LastPostflopDiagramInfo.CloneByProto();
            info.DropColumn = this.FocusedCell.Column;
            info.DropRow = this.FocusedCell.Row;
            this.Receive(info);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PasteStyleExecute()
        {
            // All style changes form one undo step; when the buffer holds no style nothing is
            // changed.
            using (new UndoTransaction(UndoRedoManager, "PasteStyle"))
            {
                var cell = Buffer.GetData<CellStyle>();
                if (cell != null)
                    foreach (var vm in SelectedCells.Where(x => x.IsSelected))
                        vm.ApplyStyle(cell.CloneByProto());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyStyleExecute()
        {
            // A copy of the style goes into the buffer, so changing the focused cell afterwards
            // does not change what is pasted.
            Buffer.SetData((new ObjectCopierProto()).Clone<CellStyle>(FocusedCell.GetStyle()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteColumnExecute()
        {
            int column = FocusedCell.Column;
            int row = FocusedCell.Row;
            DeleteColumn(FocusedCell.Column);
            // After a delete the focus goes to the cell now at the same position, or to the cell
            // on its left when the last column was removed.
            StatsTableCellViewModel nextCellToStyle = GetCell(column, row) ?? GetCell(column - 1, row);
            if (nextCellToStyle != null)
            {
                nextCellToStyle.IsFocused = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRowExecute()
        {
            if (FocusedCell == null)
                return;

            int column = FocusedCell.Column;
            int row = FocusedCell.Row;
            DeleteRow(FocusedCell.Row);
            // After a delete the focus goes to the cell now at the same row, or to the row above
            // when the last row was removed.
            StatsTableCellViewModel nextCellToStyle = GetCell(column, row) ?? GetCell(column, row - 1);
            if (nextCellToStyle != null)
            {
                nextCellToStyle.IsFocused = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MassCloneExecute()
        {
            // A null result means the dialog was dismissed and nothing is changed.
            var result = Workflow.Get<IMassCloneDialogService>().ShowDialog(GetSelectedFilterIds().Distinct().ToList());
            if (result == null)
                return;

            using (new UndoTransaction(UndoRedoManager, "Mass Clone"))
                new MassCloneHelper().CloneSelectedCellsInserted(this, result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCells(IEnumerable<StatsTableCellViewModel> cells)
        {
            using (new UndoTransaction(UndoRedoManager, "Clear cells"))
                cells.ForEach(x => x.Content = new TextCellContent());
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyCells(IList<StatsTableCellViewModel> cells, bool toCut = false)
        {
            // Positions are stored relative to the top-left of the selection so PasteCells can
            // offset them from any focused cell; Min throws on an empty list.
            var minColumn = cells.Min(x => x.Column);
            var minRow = cells.Min(x => x.Row);
            // The offsets are subtracted from the Proto objects obtained from the cells, and the
            // original origin is kept alongside them in the buffer.
            List<StatsTableCell> proto = cells.Select(x => x.Proto).ToList();
            proto.ForEach(x => x.Column -= minColumn);
            proto.ForEach(x => x.Row -= minRow);
            Buffer.SetData(new CopyStatsTableCellsData(proto, toCut, this, minColumn, minRow));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PasteCells(IList<StatsTableCell> cells)
        {
            using (new UndoTransaction(UndoRedoManager, "Paste cells"))
            {
                int maxColInCopy = cells.Max(x => x.Column);
                int maxRowInCopy = cells.Max(x => x.Row);
                int startColumn = FocusedCell.Column;
                int startRow = FocusedCell.Row;
                // Cells arrive with positions relative to the copied block (CopyCells subtracts
                // the minimum column and row), so a block whose cells sit at columns 0..2 gives
                // maxColInCopy = 2, and pasting at column 4 yields maxColInResult = 5.
                int maxColInResult = startColumn + maxColInCopy - 1;
                int maxRowInResult = startRow + maxRowInCopy - 1;
                // A fresh row is inserted in front of every target row whose span is not all
                // default cells, so pasted content pushes existing rows down instead of
                // overwriting them.
                for (int r = startRow; r <= maxRowInResult; r++)
                    if (!IsCellsDefault(startColumn, r, maxColInResult, r) && r <= RowsCount)
                        AddRow(r);
                // The table is grown at its end until the last target row and column exist; AddRow
                // throws when the index is beyond RowsCount, so appending always uses RowsCount -
                // 1.
                while (maxRowInResult + 1 > RowsCount)
                    AddRow(RowsCount - 1);
                while (maxColInResult + 1 > ColumnsCount)
                    AddColumn(ColumnsCount - 1);

                foreach (StatsTableCell cell in cells)
                {
                    // Each paste works on a clone of the buffered cell, so the same buffer can be
                    // pasted again unchanged.
                    var cellVm = new StatsTableCellViewModel(this, cell.CloneByProto(), UndoRedoManager, false);
                    cellVm.Column += startColumn;
                    cellVm.Row += startRow;
                    // A single cell replaces exactly the cell at its target position; a spanning
                    // cell first removes every cell its column and row range covers, so no two
                    // cells overlap after AddCell.
                    if (cellVm.ColumnSpan == 1 && cellVm.RowSpan == 1)
                        RemoveCell(GetCell(cellVm.Column, cellVm.Row));
                    else
                        Cells.Where(
                            x =>
                                cellVm.Column <= x.Column && x.Column <= cellVm.ColumnRange &&
                                cellVm.Row <= x.Row && x.Row <= cellVm.RowRange).ToList().ForEach(RemoveCell);
                    AddCell(cellVm, true);
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddColumn(int index)
        {
            using (new UndoTransaction(UndoRedoManager, "Add column"))
            {
                SetColumnsCount(ColumnsCount + 1);
                ShiftCells(index, 0, 1, 0);
                var existingCells = Cells.Where(c => c.Row == 0).ToList();
                var cellsAdded = new List<StatsTableCellViewModel>();
                for (int i = 0; i < RowsCount;)
                {
                    // Only the top row is scanned; a top-row cell already spanning across the
                    // insert index is widened once instead of adding a new cell beside it.
                    var cell = existingCells.FirstOrDefault(c =>index <= c.ColumnRange && c.Column <= index && c.Row == i);
                    if (cell != null && !cellsAdded.Contains(cell))
                    {
                        cell.IncrementColumnSpan(1);
                        cellsAdded.Add(cell);
                    }
                    else if (cell == null)
                    {
                        AddCell(new StatsTableCellViewModel(this, new StatsTableCell(index, i, new TextCellContent()), UndoRedoManager, false), true);
                    }
                    i++;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteColumn(int index)
        {
            using (new UndoTransaction(UndoRedoManager, "Delete column"))
            {
                SetColumnsCount(ColumnsCount - 1);
                GetWideCells()
                    .Where(c => c.Column == index)
                    .ForEach(c => RemoveCell(c));
                // This entry only runs when the step is undone or redone and removes wide cells
                // whose spans reach past the last remaining column.
                UndoRedoManager.Push(
                    (vm, oldDict, newDict) => vm.GetWideCells().Where(c => c.Spans.Keys.Any(x => x > vm.ColumnsCount - 1)).ToList().ForEach(c => vm.RemoveCell(c)), this, "");
                Cells
                    .Where(c => c.Column > index)
                    .ToList()
                    .ForEach(c => c.Column -= 1);
                ShiftCells(index + 1, 0, -1, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteColumns(List<int> indexes)
        {
            var listSize = indexes.Count;
            int maxColumn = indexes.Max();
            using (new UndoTransaction(UndoRedoManager, "Delete Columns"))
            {
                SetColumnsCount(ColumnsCount - listSize);
                // Only cells to the right of the highest deleted index are moved here, by the full
                // count; cells between deleted indexes are handled per index below.
                Cells
                    .Where(c => c.Column > maxColumn)
                    .ToList()
                    .ForEach(c => c.Column -= listSize);
                // Sorted ascending so the span decrements see indexes in table order.
                indexes.SortBy(i => i);
                var array = GetWideCells();
                // Each deleted index inside a wide cell's range shrinks that cell by one column,
                // so a cell spanning three deleted columns loses three.
                foreach (int index in indexes) 
                    array.Where(x => index <= x.ColumnRange && x.Column <= index)
                            .ForEach(x => x.DecrementColumnSpan());

                indexes.ForEach(DeleteColumnWithoutModifyingExistingCells);
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddRow(int index)
        {
            // Appending at index == RowsCount is allowed; anything larger is rejected before the
            // undo step opens.
            if (index > RowsCount)
                throw new InvalidOperationException(String.Format("Trying to add row with {0} = {1} into table with RowCount = {2}", nameof(index), index, RowsCount));

            using (new UndoTransaction(UndoRedoManager, "Add row"))
            {
                SetRowsCount(RowsCount + 1);
                ShiftCells(0, index, 0, 1);
                var existingCells = Cells.Where(c => c.Column == 0).ToList();
                var cellsAdded = new List<StatsTableCellViewModel>();
                for (int i = 0; i < ColumnsCount;)
                {
                    // Only the first column is scanned; a cell already spanning across the insert
                    // index gets a larger row span instead of a new cell.
                    var cell = existingCells.FirstOrDefault(c => index <= c.RowRange && c.Row <= index && c.Column == i);
                    if (cell != null && !cellsAdded.Contains(cell))
                    {
                        cell.IncrementRowSpan(1);
                        cellsAdded.Add(cell);
                    }
                    else if (cell == null)
                    {
                        AddCell(new StatsTableCellViewModel(this, new StatsTableCell(i, index, new TextCellContent()), UndoRedoManager, false), true);
                    }
                    i++;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRow(int index)
        {
            using (new UndoTransaction(UndoRedoManager, "Delete row"))
            {
                SetRowsCount(RowsCount - 1);
                GetWideCells()
                    .Where(c => c.Row == index)
                    .ForEach(c => RemoveCell(c));
                UndoRedoManager.Push(
                    (vm, oldDict, newDict) => vm.GetWideCells().Where(c => c.Spans.Keys.Any(x => x < vm.RowsCount)).ToList().ForEach(c => vm.RemoveCell(c)), this, "");
                Cells
                    .Where(c => c.Row > index)
                    .ToList()
                    .ForEach(c => c.Row -= 1);
                ShiftCells(0, index + 1, 0, -1);
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRows(List<int> indexes)
        {
            var listSize = indexes.Count;
            int maxRow = indexes.Max();
            using (new UndoTransaction(UndoRedoManager, "Delete Rows"))
            {
                SetRowsCount(RowsCount - listSize);
                // Only rows below the highest deleted index are moved here, by the full count.
                Cells
                    .Where(c => c.Row > maxRow)
                    .ToList()
                    .ForEach(c => c.Row -= listSize);
                indexes.SortBy(i => i);
                var array = GetWideCells();
                // Each deleted row inside a wide cell's range shrinks that cell's row span by one.
                foreach (int index in indexes) 
                    array.Where(x => index <= x.RowRange && x.Row <= index)
                            .ForEach(x => x.DecrementRowSpan());

                indexes.ForEach(DeleteRowWithoutModifyingExistingCells);
            }
        }
    }
}
