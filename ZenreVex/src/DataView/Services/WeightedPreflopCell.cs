using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// A cell of the preflop grid with the share of its hands in the range, 0 to 1.
    /// </summary>
    public class WeightedPreflopCell
    {
        public PreflopRangeCellHoldem Cell;
        public double Weight;

        public WeightedPreflopCell(PreflopRangeCellHoldem cell, double weight)
        {
            Cell = cell;
            Weight = weight;
        }
    }
}
