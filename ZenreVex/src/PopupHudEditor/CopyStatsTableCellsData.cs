/*
 * Bundles a set of table cells with a cut flag, the table they came from, and the column and row
 * they started at.
 */
using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public class CopyStatsTableCellsData
	{
		public CopyStatsTableCellsData(List<StatsTableCell> cells, bool toCut, StatsTableViewModel parentTable, int initialColumn
			, int initialRow)
		{
			this.Cells = cells;
			ToCut = toCut;
			ParentTable = parentTable;
			InitialColumnInParentTable = initialColumn;
			InitialRowInParentTable = initialRow;
		}

		public List<StatsTableCell> Cells;
		/// <summary>
		/// Only stored here; nothing in this class acts on it.
		/// </summary>
		public bool ToCut;
		public StatsTableViewModel ParentTable;
		public int InitialColumnInParentTable;
		public int InitialRowInParentTable;
	}
}
