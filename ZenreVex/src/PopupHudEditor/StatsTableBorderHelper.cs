/*
 * Works out the border thickness of a table cell from a BorderOptions type and edge width. For
 * every type except All and NoBoder, GetBorderThickness scans the table's cells once and, using
 * the four IsCellNeighbour methods, records whether anything touches the cell on the left, top,
 * right and bottom. Each neighbour test requires the two cells to share an edge line and their
 * spans along that edge to overlap, as judged by Range. The flags then decide which sides get
 * EdgeValue. A BorderType not handled here throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableBorderHelper
	{

		/// <summary>
		/// Gets the border thickness for specified cell based on cell's neighbours
		/// </summary>
		/// <param name="cell">The cell to calculate border for</param>
		/// <param name="cells">The table's cells</param>
		/// <param name="options">Options that specify how the borders of the table should be depicted</param>
		/// <returns>The calculated border thickness</returns>
		public static Thickness GetBorderThickness(StatsTableCellViewModel cell, IList<StatsTableCellViewModel> cells
			, BorderOptions options)
		{
			// All returns a uniform border and skips the neighbour scan.
			if (options.BorderType == BorderTypes.All)
				return new Thickness(options.EdgeValue);

			bool hasNeigbourOnLeft = false;
			bool hasNeigbourOnTop = false;
			bool hasNeigbourOnRight = false;
			bool hasNeigbourOnBottom = false;

			// The flags are ORed, so once a side has a neighbour it stays set for the rest of the
			// loop; the cost is one pass over the cells for each cell that is measured.
			foreach (StatsTableCellViewModel possibleNeighbourCell in cells.NotEqual(cell))
			{
				hasNeigbourOnLeft = hasNeigbourOnLeft || IsCellNeighbourOnLeft(cell, possibleNeighbourCell);
				hasNeigbourOnTop = hasNeigbourOnTop || IsCellNeighbourOnTop(cell, possibleNeighbourCell);
				hasNeigbourOnRight = hasNeigbourOnRight || IsCellNeighbourOnRight(cell, possibleNeighbourCell);
				hasNeigbourOnBottom = hasNeigbourOnBottom || IsCellNeighbourOnBottom(cell, possibleNeighbourCell);
			}

			// Edges puts a border on each side that has no neighbour. For example, a cell with
			// neighbours only on its right and bottom gets (E, E, 0, 0), where E is EdgeValue.
			if (options.BorderType == BorderTypes.Edges)
				return ThicknessHelper.Create(!hasNeigbourOnLeft, !hasNeigbourOnTop, !hasNeigbourOnRight, !hasNeigbourOnBottom)
					.Multiply(options.EdgeValue);
			// The single-side types behave like Edges but keep only one side.
			if (options.BorderType == BorderTypes.LeftOnly)
				return ThicknessHelper.Create(!hasNeigbourOnLeft, false, false, false).Multiply(options.EdgeValue);
			if (options.BorderType == BorderTypes.TopOnly)
				return ThicknessHelper.Create(false, !hasNeigbourOnTop, false, false).Multiply(options.EdgeValue);
			if (options.BorderType == BorderTypes.RightOnly)
				return ThicknessHelper.Create(false, false, !hasNeigbourOnRight, false).Multiply(options.EdgeValue);
			if (options.BorderType == BorderTypes.BottomOnly)
				return ThicknessHelper.Create(false, false, false, !hasNeigbourOnBottom).Multiply(options.EdgeValue);
			// Inner is the opposite of Edges: only sides that touch a neighbour get EdgeValue. For
			// example, neighbours on the right and bottom give (0, 0, E, E).
			if (options.BorderType == BorderTypes.Inner)
				return ThicknessHelper.Create(hasNeigbourOnLeft, hasNeigbourOnTop, hasNeigbourOnRight, hasNeigbourOnBottom)
					.Multiply(options.EdgeValue);
			if (options.BorderType == BorderTypes.NoBoder)
				return new Thickness();

			// Reached by any BorderType value not matched above.
			throw new NotImplementedException();
		}

		/// <summary>
		/// The neighbour's right edge (Column + ColumnSpan) must equal the cell's Column. For
		/// example, a neighbour at column 0 with span 2 ends at 2 and so touches a cell at column
		/// 2. The half-open row spans are then tested for overlap in both directions through Range
		/// with a margin of 0.
		/// </summary>
		public static bool IsCellNeighbourOnLeft(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
		{
			return
				(
					possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan == cell.Column
					&&

					(
						new Range(cell.Row, cell.Row + cell.RowSpan)
							.Overlaps(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan), 0)


						||


						new Range(cell.Row, cell.Row + cell.RowSpan)
							.IsOverlappedBy(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan), 0)
					)
				);
		}

		/// <summary>
		/// Same test as the left side with rows and columns swapped: the neighbour's Row + RowSpan
		/// must equal the cell's Row, and the column spans must overlap.
		/// </summary>
		public static bool IsCellNeighbourOnTop(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
		{
			return
				(
					possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan == cell.Row
					&&

					(
						new Range(cell.Column, cell.Column + cell.ColumnSpan)
							.Overlaps(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan), 0)


						||


						new Range(cell.Column, cell.Column + cell.ColumnSpan)
							.IsOverlappedBy(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan), 0)
					)
				);
		}

		/// <summary>
		/// Mirror of the left test: the cell's own Column + ColumnSpan must equal the neighbour's
		/// Column.
		/// </summary>
		public static bool IsCellNeighbourOnRight(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
		{
			return
				(
					cell.Column + cell.ColumnSpan == possibleNeighbourCell.Column
					&&

					(
						new Range(cell.Row, cell.Row + cell.RowSpan)
							.Overlaps(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan), 0)


						||


						new Range(cell.Row, cell.Row + cell.RowSpan)
							.IsOverlappedBy(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan), 0)
					)
				);
		}

		/// <summary>
		/// The cell's Row + RowSpan must equal the neighbour's Row, and the column spans must
		/// overlap.
		/// </summary>
		public static bool IsCellNeighbourOnBottom(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
		{
			return
				(
					cell.Row + cell.RowSpan == possibleNeighbourCell.Row
					&&

					(
						new Range(cell.Column, cell.Column + cell.ColumnSpan)
							.Overlaps(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan), 0)


						||


						new Range(cell.Column, cell.Column + cell.ColumnSpan)
							.IsOverlappedBy(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan), 0)
					)
				);
		}
	}
}
