/*
 * Moves and resizes a stats-table item on a HUD page, turning any size change into padding spread
 * over the table's cells. CanShift checks beforehand that the resulting padding stays positive.
 * Shift applies the move, records its inverse for undo and uses the same GetCellPaddingDelta
 * split.
 */
using Common;
using System.Windows;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class StatsTablePageItemViewModel : StatPageItemViewModel
    {
        private readonly StatsTableViewModel statsTable;
        private readonly UndoRedoManager undoRedoManager;
        private UndoTransaction undoTransaction;

        public StatsTablePageItemViewModel(StatPageItem model, StatsTableViewModel statsTable, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, statsTable, undoRedoManager, parent)
        {
            this.statsTable = statsTable;
            this.undoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Pure moves always pass, but a resize fails if any non-diagram cell's shifted padding
        /// fails IsPositive.
        /// </summary>
        public override bool CanShift(DeltaSize delta)
        {
            if(delta.Width.IsAlmostZero() && delta.Height.IsAlmostZero())
                return true;

            // Postflop diagram cells keep their padding, so they are left out here and in Shift.
            var cellsToEdit = statsTable.Cells.Where(x => !(x.Content is PostflopDiagramCellContentViewModel));

            var deltaPadding = GetCellPaddingDelta(delta, statsTable.ColumnsCount, statsTable.RowsCount);
            return cellsToEdit.All(x => x.Padding.Shift(deltaPadding).IsPositive());
        }

        public override void Shift(DeltaSize delta)
        {
            // The inverse, a negated delta, is pushed before anything changes, so undo runs Shift
            // in the opposite direction.
            undoRedoManager.Push<StatsTablePageItemViewModel>(x => x.Shift(delta.GetMultiplied(-1d)), this, "");

            Bounds.X += delta.X;
            Bounds.Y += delta.Y;

            if(!delta.Width.IsAlmostZero() || !delta.Height.IsAlmostZero())
            {
                var deltaPadding = GetCellPaddingDelta(delta, statsTable.ColumnsCount, statsTable.RowsCount);
                statsTable.Cells.Where(x => !(x.Content is PostflopDiagramCellContentViewModel)).ForEach(x =>
                {
                    x.Padding = x.Padding.Shift(deltaPadding);
                });

                // A NaN dimension stays NaN, and only the cell padding takes up the change.
                if(!double.IsNaN(Bounds.Width))
                    Bounds.Width += delta.Width;
                if(!double.IsNaN(Bounds.Height))
                    Bounds.Height += delta.Height;
            }

            Bounds.X = Bounds.X.Rounded(0);
            Bounds.Y = Bounds.Y.Rounded(0);
        }

        /// <summary>
        /// Width goes to the left padding when X also moved, otherwise to the right, and height
        /// goes to the top when Y moved, otherwise to the bottom. Each side is divided by the
        /// column or row count: width +30 with X 0 over 3 columns gives right +10 per cell.
        /// </summary>
        private Thickness GetCellPaddingDelta(DeltaSize size, int columnsCount, int rowsCount)
        {
            Thickness thickness = new Thickness();
            if(!size.Width.IsAlmostZero())
                if(!size.X.IsAlmostZero())
                    thickness = thickness.Shift(size.Width, 0, 0, 0);
                else
                    thickness = thickness.Shift(0, 0, size.Width, 0);

            if(!size.Height.IsAlmostZero())
                if(size.Y.IsAlmostZero())
                    thickness = thickness.Shift(0, 0, 0, size.Height);
                else
                    thickness = thickness.Shift(0, size.Height, 0, 0);

            return thickness.Divide(columnsCount, rowsCount, columnsCount, rowsCount);
        }
    }
}
