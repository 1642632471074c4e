using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Totals of the hands a win graph is drawn from, in the graph's units.
    /// </summary>
    public class WinGraphSummary
    {
        public int HandsCount { get; set; }
        public double AmountWon { get; set; }
        public double AllinEv { get; set; }
        public double AmountWonAtSd { get; set; }
        public double AmountWonWithoutSd { get; set; }
        public double AmountWonInBB { get; set; }
        public AmountUnits AmountUnits { get; set; }

        /// <summary>
        /// Big blinds won per 100 hands.
        /// </summary>
        public double WinRate => HandsCount > 0 ? (AmountWonInBB * 100.0 / HandsCount).Rounded(1) : 0;
    }
}
