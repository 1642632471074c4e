/*
 * A movable position over a StatsTable. It holds the table and the current cell, and each
 * navigation method replaces Cell and returns the same cursor so that moves can be chained. Moves
 * by offset, by coordinates, by text or by header name look cells up through Table.GetCell or
 * GetCellsRange. They throw InvalidOperationException when no target exists. Table must be set
 * before any move, and X and Y read 0 while Cell is null. The Retrieve methods then read a filter
 * or expression stat id from the cell the cursor reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Model.Helpers;

namespace ZenreVex.Packages
{
	public class StatsTableCursor
	{
		public StatsTable Table;
		public StatsTableCell Cell;

		/// <summary>
		/// The setter keeps the current row. For example, at (2,5), X = 4 looks up (4,5). If that
		/// cell is missing, Cell is left null when the exception is thrown.
		/// </summary>
		public int X
		{
			get { return Cell?.Column ?? 0; }
			set
			{
				Cell = Table.GetCell(value, this.Y);
				if (Cell == null) throw new InvalidOperationException($"Can't set cursor to an empty cell {value}; {this.Y}");
			}
		}

		public int Y
		{
			get { return Cell?.Row ?? 0; }
			set
			{
				Cell = Table.GetCell(this.X, value);
				if (Cell == null) throw new InvalidOperationException($"Can't set cursor to a non existing cell {this.X}; {value}");
			}
		}

		public StatsTableCursor To(StatsTableCell cell)
		{
			if (cell == null) throw new ArgumentNullException(nameof(cell));
			this.Cell = cell;
			return this;
		}

		/// <summary>
		/// As with the X and Y setters, Cell is already null when the exception is thrown.
		/// </summary>
		public StatsTableCursor To(int x, int y)
		{
			this.Cell = Table.GetCell(x, y);
			if (this.Cell == null) throw new InvalidOperationException($"Can't set cursor to a non existing cell {x}; {y}");
			return this;
		}

		public StatsTableCursor To(string cellText, bool ignoreCase = true)
		{
			// Takes the first cell, in TextCellsSorted order, whose text matches. Enumerable.First
			// throws InvalidOperationException when none does.
			Cell = this.Table.TextCellsSorted.First(x => StatsTableCursor.CompareCellText(
				cellText,
				x.TextContent.Text,
				ignoreCase
			));

			if (this.Cell == null) throw new InvalidOperationException($"Can't set cursor to a non existing cell. cellText={cellText}");
			return this;
		}

		/// <summary>
		/// Two nulls compare equal, and one null never matches. Otherwise newlines become spaces
		/// and the ends are trimmed, so " Total\nmen" equals "total men" when case is ignored.
		/// </summary>
		public static bool CompareCellText(string text1, string text2, bool ignoreCase = true)
		{
			if (text1 == null) return text2 == null;
			if (text2 == null) return text1 == null;
			if (ignoreCase)
			{
				return text1.Replace("\n", " ").Trim().ToLower()
					== text2.Replace("\n", " ").Trim().ToLower();
			}
			else
			{
				return text1.Replace("\n", " ").Trim()
					== text2.Replace("\n", " ").Trim();
			}
		}

		/// <summary>
		/// Goes through the Y setter, so a missing target cell throws. Up, Right and Left follow
		/// the same rule.
		/// </summary>
		public StatsTableCursor Down(int dy = 1)
		{
			Y += dy;
			return this;
		}

		public StatsTableCursor Up(int dy = 1)
		{
			Y -= dy;
			return this;
		}

		public StatsTableCursor Right(int dx = 1)
		{
			X += dx;
			return this;
		}

		public StatsTableCursor Left(int dx = 1)
		{
			X -= dx;
			return this;
		}

		/// <summary>
		/// Searches the current row from the next column for a textual cell whose trimmed text is
		/// "99". With ColumnCount 10 and X 3, the span passed is 10-3-2 = 5.
		/// </summary>
		public StatsTableCursor RightTo99()
		{
			var c = this.Table.GetCellsRange(X + 1, Y, Table.ColumnCount - X - 2, 0)
				.FirstOrDefault(x => x.IsTextual && x.TextContent.Text?.Trim() == "99");
			if (c == null) throw new InvalidOperationException($"99 cell not found to the right from {X}, {Y} ({Cell})");
			To(c);
			return this;
		}

		public StatsTableCursor DownTo99()
		{
			var c = this.Table.GetCellsRange(X, Y + 1, 0, Table.RowCount - Y - 2)
				.FirstOrDefault(x => x.IsTextual && x.TextContent.Text?.Trim() == "99");
			if (c == null) throw new InvalidOperationException($"99 cell not found to the down to {X}, {Y} ({Cell})");
			To(c);
			return this;
		}

		public IEnumerable<StatsTableCell> GetCellsRange(int dx, int dy)
		{
			return this.Table.GetCellsRange(X, Y, dx, dy)
				.OrderBy(x => x, new StatsTableCellComparer());
		}

		/// <summary>
		/// Cells of this row from column 0 up to the cursor's column, nearest first.
		/// </summary>
		public IEnumerable<StatsTableCell> GetLeftCells()
		{
			return this.Table.GetCellsRange(0, Y, X, 0)
				.OrderByDescending(x => x.Column);
		}

		public StatsTableCell GetCell(int dx, int dy) => Table.GetCell(
			X + dx, Y + dy
		);

		public StatsTableCursor ToColumnStart()
		{
			this.To(X, 0);
			return this;
		}

		public StatsTableCursor ToRowStart()
		{
			this.To(0, Y);
			return this;
		}

		/// <summary>
		/// Walks up from the row above and stops at the first textual cell in this column.
		/// Otherwise it falls back to the cell in row 0, and To throws ArgumentNullException if
		/// none exists there.
		/// </summary>
		public StatsTableCursor ToLocalColumnStart()
		{
			StatsTableCell prev = null;
			int y = Y - 1;
			while (y >= 0)
			{
				prev = Table.GetCell(X, y);
				if (prev != null)
				{
					if (prev.IsTextual)
					{
						To(prev);
						return this;
					}
				}
				y--;
			}

			To(prev ?? Table.GetCell(X, 0));
			return this;
		}

		/// <summary>
		/// For each row above that has a cell in this column, the row's cells from column 0 across
		/// X columns are checked against rowName, ignoring case. The cursor then moves to that row
		/// in the current column.
		/// </summary>
		public StatsTableCursor ToRowUp(string rowName)
		{
			int y = Y - 1;

			while (y >= 0)
			{
				var next = Table.GetCell(X, y);

				if (next != null)
				{
					var headers = this.Table.GetCellsRange(0, y, X, 0);
					if (headers.Any(c => CompareCellText(rowName, c.TextContent?.Text)))
					{
						To(next);
						return this;
					}
				}

				y--;
			}

			throw new InvalidOperationException($"Can't find row with title {rowName} upper then {Y}");
		}

		public StatsTableCursor ToRowDown(string rowName)
		{
			int y = Y + 1;

			while (y < this.Table.RowCount)
			{
				var next = Table.GetCell(X, y);

				if (next != null)
				{
					var headers = this.Table.GetCellsRange(0, y, X, 0).OrderBy(x => x, new StatsTableCellComparer());
					if (headers.Any(c => CompareCellText(rowName, c.TextContent?.Text)))
					{
						To(next);
						return this;
					}
				}

				y++;
			}

			throw new InvalidOperationException($"Can't find row with title {rowName} down to {Y}");
		}

		/// <summary>
		/// Column headers are searched in the cells above the current row of each candidate column.
		/// </summary>
		public StatsTableCursor ToColumnRight(string columnName)
		{
			int x = X + 1;
			while (x < Table.ColumnCount)
			{
				var next = Table.GetCell(x, Y);
				if (next != null)
				{
					var headers = Table.GetCellsRange(x, 0, 0, Y).OrderBy(it => it, new StatsTableCellComparer());
					if (headers.Any(c => CompareCellText(columnName, c.TextContent?.Text)))
					{
						To(next);
						return this;
					}
				}
				x++;
			}

			throw new InvalidOperationException($"Can't find row with title {columnName} righter then {Cell}");
		}

		/// <summary>
		/// Throws when Cell is null or holds no filter id. The message includes the cell and its
		/// column and row names.
		/// </summary>
		public Filter RetrieveStatOrThrow()
		{
			int? id = null;
			if (Cell?.ContentFilterId == null) throw new InvalidOperationException($"No filter in cell ({Cell}) [{Table.GetColumnName(Cell)}] [{Table.GetRowName(Cell)}]");
			id = Cell.ContentFilterId;

			return id.Value.GetFilter();
		}

		/// <summary>
		/// Same check as RetrieveStatOrThrow, but for the expression stat id, which is resolved by
		/// GetEntityOrThrow.
		/// </summary>
		public ExpressionStat RetrieveExpressionStatOrThrow()
		{
			int? id = null;
			if (Cell?.ContentExpressionStatId == null) throw new InvalidOperationException($"No expression stat in cell ({Cell}) [{Table.GetColumnName(Cell)}] [{Table.GetRowName(Cell)}]");
			id = Cell.ContentExpressionStatId;

			return id.Value.GetEntityOrThrow<ExpressionStat>();
		}
	}
}
