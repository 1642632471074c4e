using System.Linq;


namespace ZenreVex.Live
{
    /// <summary>
    /// Investments and BetAmounts are indexed by seat; FinalPot subtracts the uncalled part, so
    /// investments of 10, 30 with 20 uncalled give a pot of 20.
    /// </summary>
    public class SummaryDataLive
    {
        /// <summary>
        /// Total bets amounts by seat
        /// </summary>
        public double[] Investments { get; set; }


        /// <summary>
        /// Bets amounts on each street
        /// </summary>
        public double[] BetAmounts { get; set; }


        /// <summary>
        /// Bet amount that is not called by other players
        /// </summary>
        public double UncalledBet { get; set; }


        /// <summary>
        /// Actions number (player ordering number) which did open uncalled bet
        /// </summary>
        public int UncalledBetSetNmb { get; set; }


        /// <summary>
        /// Final pot size
        /// </summary>
        public double FinalPot => Investments.Sum() - UncalledBet;
    }
}
