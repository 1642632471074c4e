using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Entities
{
    /// <summary>
    /// A parsed tournament summary: BuyIn is the prize pool part of the buy-in and Rake the fee on
    /// top, e.g. 10 and 1 for "$10/$1".
    /// </summary>
    public class TournamentSummaryParseData
    {
        public long TournamentId;
        public Rooms Room;
        public DateTime? StartDate;
        public double BuyIn;
        public double Rake;
        public Currencies Currency;
        public bool HasBounty;

        /// <summary>
        /// The tournament's prizes are seats in a target tournament.
        /// </summary>
        public bool IsSatellite;

        /// <summary>
        /// The summary came from a PokerTracker 4 database; set by that import.
        /// </summary>
        public bool IsImportedFromPT4;

        /// <summary>
        /// The players in finishing order.
        /// </summary>
        public List<PlayerTournamentSummaryParseData> PlayerDatas = new List<PlayerTournamentSummaryParseData>();

        public double BuyInWithRake => BuyIn + Rake;
    }
}
