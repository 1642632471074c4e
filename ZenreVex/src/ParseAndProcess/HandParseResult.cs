using System;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// What the parser read from the header of a hand history. Values that were not found stay
    /// null (or 0 for amounts).
    /// </summary>
    public class HandParseResult
    {
        public long GameNumber;
        public DateTime? DatePlayed;
        public int? ButtonSeatNmb;
        public string TableName;
        public int? TableSize;
        public int? TableNumber;
        public double Rake;
        public double Ante;
        public double SBAmount;
        public double BBAmount;
        public Currencies? Currency;
        public string HeroName;

        /// <summary>
        /// Filled by the tournament readers; stays empty for cash hands.
        /// </summary>
        public HandTournamentInfo TournamentInfo = new HandTournamentInfo();
    }
}
