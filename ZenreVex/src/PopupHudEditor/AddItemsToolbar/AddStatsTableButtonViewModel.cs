/*
 * Drag source for a new stats table that starts with no cells.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Linq;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public class AddStatsTableButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Uses the first stored recent size; when that list is empty the table falls back to
			// 16 columns by 12 rows.
			TableSize lastTableSize = ConfigPopupHudEditor.I.LastAddedTableSizes.FirstOrDefault() ??
				new TableSize(16, 12);
			return new StatsTablePageItemViewModel(
				new StatPageItem(),
				new StatsTableViewModel(
					new StatsTable(lastTableSize.Columns, lastTableSize.Rows, new StatsTableCell[0]),
					UndoRedoManager),
				UndoRedoManager);
		}

		public AddStatsTableButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
