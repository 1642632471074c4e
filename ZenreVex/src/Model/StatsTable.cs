using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Helpers;

namespace ZenreVex.Model
{
	/// <summary>
	/// A grid of cells on a stat page. Cells are addressed by their top-left column and row; a
	/// position without a cell is empty.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatsTable : ProtoObject
	{
		[ProtoMember(1)]
		public int ColumnCount;

		[ProtoMember(2)]
		public int RowCount;

		[ProtoMember(3)]
		public List<StatsTableCell> Cells = new List<StatsTableCell>();

		/// <summary>
		/// In the HUD the table keeps its grid: empty cells stay where their row and column show
		/// something, and the table gets rounded corners. Otherwise the HUD stacks what is shown.
		/// </summary>
		[ProtoMember(4)]
		public bool DisplayAsTableInHud;

		public StatsTable()
		{
		}

		public StatsTable(int columnCount, int rowCount)
		{
			ColumnCount = columnCount;
			RowCount = rowCount;
		}

		public StatsTable(int columnCount, int rowCount, IEnumerable<StatsTableCell> cells) : this(columnCount, rowCount)
		{
			Cells = cells.ToList();
		}

		/// <summary>
		/// The text cells in reading order: row by row, left to right.
		/// </summary>
		public IEnumerable<StatsTableCell> TextCellsSorted
		{
			get { return Cells.Where(x => x.IsTextual).OrderBy(x => x, new StatsTableCellComparer()); }
		}

		/// <summary>
		/// The cell placed at column x and row y, or null when there is none.
		/// </summary>
		public StatsTableCell GetCell(int x, int y)
		{
			return Cells.FirstOrDefault(c => c.Column == x && c.Row == y);
		}

		/// <summary>
		/// The cells placed in columns x to x + dx and rows y to y + dy, both ends included, so
		/// dx = 0 and dy = 0 give the single position (x, y). A negative offset gives no cells.
		/// </summary>
		public IEnumerable<StatsTableCell> GetCellsRange(int x, int y, int dx, int dy)
		{
			return Cells.Where(c =>
				c.Column >= x && c.Column <= x + dx &&
				c.Row >= y && c.Row <= y + dy);
		}

		/// <summary>
		/// The texts of the cells above the given cell in its column, top to bottom, joined by
		/// " / ". Null for a null cell.
		/// </summary>
		public string GetColumnName(StatsTableCell cell)
		{
			if (cell == null) return null;
			return JoinTexts(GetCellsRange(cell.Column, 0, 0, cell.Row - 1));
		}

		/// <summary>
		/// The texts of the cells left of the given cell in its row, left to right, joined by
		/// " / ". Null for a null cell.
		/// </summary>
		public string GetRowName(StatsTableCell cell)
		{
			if (cell == null) return null;
			return JoinTexts(GetCellsRange(0, cell.Row, cell.Column - 1, 0));
		}

		/// <summary>
		/// Puts the cell in, removing first every cell whose area overlaps the cell's area.
		/// </summary>
		public void ReplaceCell(StatsTableCell cell)
		{
			Cells.RemoveAll(c =>
				c.Column < cell.Column + cell.ColumnSpan && cell.Column < c.Column + c.ColumnSpan &&
				c.Row < cell.Row + cell.RowSpan && cell.Row < c.Row + c.RowSpan);
			Cells.Add(cell);
		}

		static string JoinTexts(IEnumerable<StatsTableCell> cells)
		{
			return string.Join(" / ", cells
				.Where(c => c.IsTextual && !string.IsNullOrWhiteSpace(c.TextContent.Text))
				.OrderBy(c => c, new StatsTableCellComparer())
				.Select(c => c.TextContent.Text.Replace("\n", " ").Trim()));
		}
	}
}
