using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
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
        // The numbers of columns and rows.
        private int gxy;
        private int gxx;
        // The cells highlighted by the last drag-over of a postflop diagram.
        private List<StatsTableCellViewModel> gxu = new List<StatsTableCellViewModel>();
        private StatsTableCellViewModel focusedCell;
        private AlignmentDialogViewModel alignmentDialog;
        private bool isSelectionEmpty = true;
        private double actualWidth;
        private double actualHeight;

        /// <summary>
        /// A cell of the table got the focus, or lost it.
        /// </summary>
        public event Action<StatsTableCellViewModel> GotFocusedCell;
        public event Action<StatsTableCellViewModel> LostFocusedCell;

        public StatsTableViewModel(Model.StatsTable model, UndoRedoManager undoRedoManager) : this(model, undoRedoManager, null)
        {
        }

        public StatsTableViewModel(Model.StatsTable model, UndoRedoManager undoRedoManager, object parent = null) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            SelectedCells.CollectionChanged += SelectedCells_CollectionChanged;
            SetupAlignmentDialog();
            SetModel(model);

            AddColumnLeftCommand = new RelayCommand(() => AddColumn(FocusedCell.Column), () => FocusedCell != null);
            AddColumnRightCommand = new RelayCommand(() => AddColumn(FocusedCell.ColumnRange + 1), () => FocusedCell != null);
            AddRowAboveCommand = new RelayCommand(() => AddRow(FocusedCell.Row), () => FocusedCell != null);
            AddRowBelowCommand = new RelayCommand(() => AddRow(FocusedCell.RowRange + 1), () => FocusedCell != null);
            DeleteColumnCommand = new RelayCommand(DeleteColumnExecute, () => FocusedCell != null && ColumnsCount > 1);
            DeleteRowCommand = new RelayCommand(DeleteRowExecute, () => FocusedCell != null && RowsCount > 1);
            MergeCellsCommand = new RelayCommand(() => MergeCells(SelectedCells.ToList()), () => IsCellsMakeRectangle(SelectedCells));
            UnmergeCellsCommand = new RelayCommand(() => UnmergeCells(SelectedCells.ToList()), () => SelectedCells.Any(x => x.IsWide()));
            CopyCommand = new RelayCommand(() => CopyCells(SelectedCells.ToList()), () => !IsSelectionEmpty);
            CutCommand = new RelayCommand(CutCellsExecute, () => !IsSelectionEmpty);
            PasteCommand = new RelayCommand(PasteCellsExecute, () => FocusedCell != null && Buffer.HasData<CopyStatsTableCellsData>());
            ClearCommand = new RelayCommand(() => ClearCells(SelectedCells.ToList()), () => !IsSelectionEmpty);
            CopyStyleCommand = new RelayCommand(CopyStyleExecute, () => FocusedCell != null);
            PasteStyleCommand = new RelayCommand(PasteStyleExecute, () => !IsSelectionEmpty && Buffer.HasData<CellStyle>());
            MassCloneCommand = new RelayCommand(MassCloneExecute, () => GetSelectedFilterIds().Any());
            AddPostflopDiagramCommand = new RelayCommand(AddPostflopDiagramExecute, () => FocusedCell != null);
        }

        public UndoRedoManager UndoRedoManager { get; }

        /// <summary>
        /// Every position of the table is covered by exactly one cell, kept in column-then-row
        /// order.
        /// </summary>
        public ObservableCollection<StatsTableCellViewModel> Cells { get; } = new ObservableCollection<StatsTableCellViewModel>();

        public ObservableCollection<StatsTableCellViewModel> SelectedCells { get; } = new ObservableCollection<StatsTableCellViewModel>();

        /// <summary>
        /// The cells highlighted as a drop target.
        /// </summary>
        public ObservableCollection<StatsTableCellViewModel> HighlightedCells { get; } = new ObservableCollection<StatsTableCellViewModel>();

        public int ColumnsCount
        {
            get { return gxy; }
            set
            {
                gxy = value;
                RaisePropertyChanged(nameof(ColumnsCount));
            }
        }

        public int RowsCount
        {
            get { return gxx; }
            set
            {
                gxx = value;
                RaisePropertyChanged(nameof(RowsCount));
            }
        }

        /// <summary>
        /// The cell the table's commands work at; null when none has the focus.
        /// </summary>
        public StatsTableCellViewModel FocusedCell
        {
            get { return focusedCell; }
            set
            {
                focusedCell = value;
                RaisePropertyChanged(nameof(FocusedCell));
            }
        }

        /// <summary>
        /// The focused cell's alignment, or with no focused cell one applied to every selected
        /// cell.
        /// </summary>
        public AlignmentDialogViewModel AlignmentDialog
        {
            get { return alignmentDialog; }
            set
            {
                alignmentDialog = value;
                RaisePropertyChanged(nameof(AlignmentDialog));
            }
        }

        public bool IsSelectionEmpty
        {
            get { return isSelectionEmpty; }
            set
            {
                isSelectionEmpty = value;
                RaisePropertyChanged(nameof(IsSelectionEmpty));
            }
        }

        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            get { return actualWidth; }
            set
            {
                actualWidth = value;
                RaisePropertyChanged(nameof(ActualWidth));
            }
        }

        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            get { return actualHeight; }
            set
            {
                actualHeight = value;
                RaisePropertyChanged(nameof(ActualHeight));
            }
        }

        public ICommand AddColumnLeftCommand { get; }
        public ICommand AddColumnRightCommand { get; }
        public ICommand AddRowAboveCommand { get; }
        public ICommand AddRowBelowCommand { get; }
        public ICommand DeleteColumnCommand { get; }
        public ICommand DeleteRowCommand { get; }
        public ICommand MergeCellsCommand { get; }
        public ICommand UnmergeCellsCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand CutCommand { get; }
        public ICommand PasteCommand { get; }
        public ICommand ClearCommand { get; }
        public ICommand CopyStyleCommand { get; }
        public ICommand PasteStyleCommand { get; }
        public ICommand MassCloneCommand { get; }
        public ICommand AddPostflopDiagramCommand { get; }

        /// <summary>
        /// Loads the cells, and gives every position no cell covers an empty text cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(Model.StatsTable model)
        {
            UnselectAllCells();
            Cells.ToList().ForEach(RemoveCellWithoutUndo);
            ColumnsCount = model.ColumnCount;
            RowsCount = model.RowCount;

            var cells = model.Cells
                .Where(x => x.Column < model.ColumnCount && x.Row < model.RowCount)
                .Select(x => new StatsTableCellViewModel(this, x, UndoRedoManager))
                .ToList();
            for (int column = 0; column < ColumnsCount; column++)
                for (int row = 0; row < RowsCount; row++)
                    if (!cells.Any(x => x.Intersects(column, row)))
                        cells.Add(CreateNewCell(column, row));

            cells.OrderBy(x => x.Column).ThenBy(x => x.Row).ForEach(x => AddCell(x, false));
        }

        /// <summary>
        /// Every cell is written, the empty ones too, so the table keeps its layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Model.StatsTable GetModel(Model.StatsTable model)
        {
            model.ColumnCount = ColumnsCount;
            model.RowCount = RowsCount;
            model.Cells = Cells.Select(x => x.GetModel()).ToList();
            return model;
        }

        /// <summary>
        /// The size a new table of empty cells takes before it is measured.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size GetEstimatedTableSize(int columns, int rows)
        {
            return new Size(columns * StatsTableCellViewModel.MinContentWidth, rows * StatsTableCellViewModel.MinContentHeight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetFilterIds()
        {
            return GetFilterIds(Cells);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetSelectedFilterIds()
        {
            return GetFilterIds(SelectedCells);
        }

        /// <summary>
        /// The filters shown by stat cells and by the filter containers (postflop diagrams) in the
        /// cells.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetFilterIds(IEnumerable<StatsTableCellViewModel> cells)
        {
            return cells
                .Select(x => x.Content is IFilterContainer ? ((IFilterContainer)x.Content).FilterId : x.GetFilterId())
                .Where(x => x != 0)
                .ToList();
        }

        /// <summary>
        /// A copy of the whole table whose filters are cloned; display conditions go on the page
        /// item holding the copy, not on its cells.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            Model.StatsTable table = massCloneHelper.CloneCells(Cells.Select(x => x.GetModel()).ToList(), dialogResult, false);
            table.DisplayAsTableInHud = Model.DisplayAsTableInHud;
            return new StatsTableViewModel(table, UndoRedoManager, parent);
        }

        /// <summary>
        /// Ctrl+C, Ctrl+X and Ctrl+V copy, cut and paste the selected cells; the arrows move the
        /// focus to the next cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnKeyPressed(KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                ICommand command = e.Key == Key.C ? CopyCommand
                    : e.Key == Key.X ? CutCommand
                    : e.Key == Key.V ? PasteCommand
                    : null;
                if (command == null || !command.CanExecute(null))
                    return false;
                command.Execute(null);
                return true;
            }

            if (Keyboard.Modifiers == ModifierKeys.None && FocusedCell != null)
            {
                int column = e.Key == Key.Left ? FocusedCell.Column - 1 : e.Key == Key.Right ? FocusedCell.ColumnRange + 1 : FocusedCell.Column;
                int row = e.Key == Key.Up ? FocusedCell.Row - 1 : e.Key == Key.Down ? FocusedCell.RowRange + 1 : FocusedCell.Row;
                if ((column == FocusedCell.Column && row == FocusedCell.Row) || GetCell(column, row) == null)
                    return false;
                FocusCell(column, row);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The cell's GotFocus handler; the cell also calls it when it is selected. The cell
        /// becomes the focused one, and the page hears of a cell that really has the focus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCellSelected(StatsTableCellViewModel cell)
        {
            if (cell == FocusedCell)
                return;
            StatsTableCell_OnFocused(cell);
            if (cell.IsFocused)
                GotFocusedCell?.Invoke(cell);
        }

        /// <summary>
        /// The cell's LostFocus handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCellDeselected(StatsTableCellViewModel cell)
        {
            StatsTableCell_OnUnselected(cell);
            LostFocusedCell?.Invoke(cell);
        }

        /// <summary>
        /// The cell's Selected and Unselected handler, raised before its IsSelected changes: a
        /// selected cell being unselected without the focus is no longer the cell the table's
        /// commands work at.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCellSelectionChanged(StatsTableCellViewModel cell)
        {
            if (cell.IsSelected && cell == FocusedCell && !cell.IsFocused)
                FocusedCell = null;
        }

        /// <summary>
        /// Called by a cell being unselected: without the focus it no longer shows the selection's
        /// display options marker.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCellUnselected(StatsTableCellViewModel cell)
        {
            if (!cell.IsFocused)
                cell.IsDisplayOptionsMarkerShown = false;
        }

        /// <summary>
        /// Called by a cell once its IsSelected has changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCellSelectedChanged(StatsTableCellViewModel cell)
        {
            StatsTableCell_OnSelected(cell);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDisplayOptionChanged(StatsTableCellViewModel cell)
        {
            if (cell.IsSelected)
                UpdateDisplayOptionsMarkerOnSelection();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHighlightChanged(StatsTableCellViewModel cell)
        {
            if (cell.IsHighLighted)
                HighlightedCells.AddIfNotContains(cell);
            else
                HighlightedCells.RemoveIfExists(cell);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnhighlightAllCells()
        {
            HighlightedCells.ToList().ForEach(x => x.IsHighLighted = false);
        }

        /// <summary>
        /// The alignment chosen with no focused cell goes to every selected cell, as one undo step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignmentDialog_AlignmentChanged(AlignmentDialogViewModel sender, AlignmentDialogChangedEventArgs args)
        {
            using (new UndoTransaction(UndoRedoManager, "Align cells"))
                SelectedCells.ToList().ForEach(x => x.SetAlignment(args.HorizontalAlignment, args.VerticalAlignment));
        }

        /// <summary>
        /// A cell about to leave the table gives up the focus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gxp(StatsTableCellViewModel cell)
        {
            if (cell.IsFocused)
                cell.IsFocused = false;
            if (cell == FocusedCell)
                FocusedCell = null;
        }

        /// <summary>
        /// A cell put in the table, or taken out to be put back by undo, belongs to this table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gxt(StatsTableCellViewModel cell)
        {
            cell.ParentTable = this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveCellWithoutUndo(StatsTableCellViewModel cell)
        {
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
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetCellActualSize(StatsTableCellViewModel cell)
        {
            cell.ActualWidth = 0;
            cell.ActualHeight = 0;
        }

        /// <summary>
        /// Only one-cell cells inside the grid are marked in the selection map, and only they get
        /// a border of the selected block; the focused cell keeps its own frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanMarkSelectedCell(StatsTableCellViewModel cell)
        {
            return !cell.IsWide() && cell.Column < ColumnsCount && cell.Row < RowsCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanSetSelectionBorder(StatsTableCellViewModel cell)
        {
            return CanMarkSelectedCell(cell) && !cell.IsFocused;
        }

        /// <summary>
        /// The cells a dropped diagram takes: its size from the dropped-on cell, moved left and up
        /// so that it fits the table where it can.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntRect GetCellsToInsertPostlopDiagram(PostflopDiagramDragInfo dragInfo)
        {
            return new IntRect(
                Math.Max(0, Math.Min(dragInfo.DropColumn, ColumnsCount - dragInfo.ColumnSpan)),
                Math.Max(0, Math.Min(dragInfo.DropRow, RowsCount - dragInfo.RowSpan)),
                dragInfo.ColumnSpan,
                dragInfo.RowSpan);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CutCellsExecute()
        {
            var cells = SelectedCells.ToList();
            CopyCells(cells, true);
            ClearCells(cells);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PasteCellsExecute()
        {
            PasteCells(Buffer.GetData<CopyStatsTableCellsData>().Cells);
        }

        /// <summary>
        /// Removes the one-column cells standing in the column; the wide cells over it are left as
        /// they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteColumnWithoutModifyingExistingCells(int index)
        {
            Cells.Where(c => c.Column == index && c.ColumnSpan == 1).ToList().ForEach(RemoveCell);
        }

        /// <summary>
        /// Removes the one-row cells standing in the row; the wide cells over it are left as they
        /// are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRowWithoutModifyingExistingCells(int index)
        {
            Cells.Where(c => c.Row == index && c.RowSpan == 1).ToList().ForEach(RemoveCell);
        }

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
                cells.ForEach(x => x.SetTextContent(null));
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
                int maxColInCopy = cells.Max(x => x.Column + x.ColumnSpan - 1);
                int maxRowInCopy = cells.Max(x => x.Row + x.RowSpan - 1);
                int startColumn = FocusedCell.Column;
                int startRow = FocusedCell.Row;
                // Cells arrive with positions relative to the copied block (CopyCells subtracts
                // the minimum column and row), so a block whose cells cover columns 0..2 gives
                // maxColInCopy = 2, and pasting at column 4 yields maxColInResult = 6.
                int maxColInResult = startColumn + maxColInCopy;
                int maxRowInResult = startRow + maxRowInCopy;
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
                    // cells overlap after AddCell. Wide cells reaching into the range are unmerged
                    // first, so that removing them leaves no position without a cell.
                    UnmergeCells(GetCells(cellVm.Column, cellVm.Row, cellVm.ColumnRange, cellVm.RowRange).Where(x => x.IsWide()).ToList());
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
                var existingCells = Cells.ToList();
                var cellsAdded = new List<StatsTableCellViewModel>();
                for (int i = 0; i < RowsCount;)
                {
                    // A cell already spanning across the insert index is widened once, for all the
                    // rows it covers, instead of a new cell being added in it.
                    var cell = existingCells.FirstOrDefault(c =>index <= c.ColumnRange && c.Column <= index && c.Row <= i && i <= c.RowRange);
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
                // The cells starting in the column go and the wide cells crossing it lose it; the
                // cells after it move left once, by ShiftCells, which undo shifts back. A wide cell
                // that started in the column goes on from there, one column narrower, as a copy
                // added after the shift, so that undo's shift back leaves it alone.
                var cellsToRemove = Cells.Where(c => c.Column == index).ToList();
                cellsToRemove.ForEach(RemoveCell);
                GetWideCells()
                    .Where(c => c.Column < index && index <= c.ColumnRange)
                    .ToList()
                    .ForEach(c => c.DecrementColumnSpan());
                ShiftCells(index + 1, 0, -1, 0);
                foreach (var cell in cellsToRemove.Where(c => c.ColumnSpan > 1))
                {
                    var model = cell.GetModel();
                    model.ColumnSpan -= 1;
                    AddCell(new StatsTableCellViewModel(this, model, UndoRedoManager), true);
                }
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
                var existingCells = Cells.ToList();
                var cellsAdded = new List<StatsTableCellViewModel>();
                for (int i = 0; i < ColumnsCount;)
                {
                    // A cell already spanning across the insert index gets a larger row span once,
                    // for all the columns it covers, instead of a new cell being added in it.
                    var cell = existingCells.FirstOrDefault(c => index <= c.RowRange && c.Row <= index && c.Column <= i && i <= c.ColumnRange);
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
                // As in DeleteColumn: the cells starting in the row go, the wide cells crossing it
                // lose it, the cells below move up once, and a wide cell that started in the row
                // goes on from there as a copy one row lower.
                var cellsToRemove = Cells.Where(c => c.Row == index).ToList();
                cellsToRemove.ForEach(RemoveCell);
                GetWideCells()
                    .Where(c => c.Row < index && index <= c.RowRange)
                    .ToList()
                    .ForEach(c => c.DecrementRowSpan());
                ShiftCells(0, index + 1, 0, -1);
                foreach (var cell in cellsToRemove.Where(c => c.RowSpan > 1))
                {
                    var model = cell.GetModel();
                    model.RowSpan -= 1;
                    AddCell(new StatsTableCellViewModel(this, model, UndoRedoManager), true);
                }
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
