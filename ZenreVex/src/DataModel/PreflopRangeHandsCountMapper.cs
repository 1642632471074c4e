/*
 * Holds a hand count and a weighted count for each preflop grid cell, and derives range-wide
 * summaries from them: whether any cell has hands, and the weighted count averaged over every
 * cell.
 */
namespace ZenreVex.DataModel
{
    using System.Collections.Generic;
    using System.Linq;

    using ZenreVex.Poker.Entities;

    public class PreflopCellHandsCountInfo
    {
        public int HandsCount;

        public PreflopRangeCellHoldem Cell;

        private readonly double weightedHandsCount;

        public PreflopCellHandsCountInfo(PreflopRangeCellHoldem cell, int handsCount, double weightedHandsCount)
        {
            this.Cell = cell;
            this.HandsCount = handsCount;
            this.weightedHandsCount = weightedHandsCount;
        }

        /// <summary>
        /// Only HandsCount decides here, so a cell that has a weighted count but zero hands still
        /// counts as empty.
        /// </summary>
        public bool HasHands => this.HandsCount > 0;

        public double WeightedHandsCount => this.weightedHandsCount;

        public override string ToString()
        {
            return $"{this.Cell}: {this.HandsCount}";
        }
    }

    public class PreflopRangeHandsCountInfo
    {
        public List<PreflopCellHandsCountInfo> Cells;

        private readonly bool isEmpty;

        private readonly double averageWeightedCellCount;

        public PreflopRangeHandsCountInfo(List<PreflopCellHandsCountInfo> cells)
        {
            this.Cells = cells;
            // Weighted counts are summed only over cells that have hands, but the sum is divided
            // by the number of all cells; e.g. three cells where one with hands weighs 6 give 6 /
            // 3 = 2.
            this.averageWeightedCellCount = cells.Where(x => x.HasHands).Sum(x => x.WeightedHandsCount) / cells.Count;
            // True when no cell has a positive HandsCount, which also holds for an empty list.
            this.isEmpty = cells.All(x => !x.HasHands);
        }

        public bool IsEmpty => this.isEmpty;

        public double AverageWeightedCellCount => this.averageWeightedCellCount;
    }
}
