using System.Collections.Generic;

namespace ZenreVex.Model.Helpers
{
	/// <summary>
	/// Orders cells the way a table is read: by row, then by column within a row. Null cells come
	/// first.
	/// </summary>
	public class StatsTableCellComparer : IComparer<StatsTableCell>
	{
		public int Compare(StatsTableCell x, StatsTableCell y)
		{
			if (ReferenceEquals(x, y)) return 0;
			if (x == null) return -1;
			if (y == null) return 1;

			int byRow = x.Row.CompareTo(y.Row);
			return byRow != 0 ? byRow : x.Column.CompareTo(y.Column);
		}
	}
}
