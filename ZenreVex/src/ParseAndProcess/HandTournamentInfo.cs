using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Tournament data of a hand, as read from its history header: BuyIn is the prize pool part
    /// of the buy-in and Rake the fee on top, e.g. 10 and 1 for "$10+$1"; with a bounty BuyIn
    /// takes it in, e.g. 15 and 1 for "$10+$5+$1".
    /// </summary>
    public class HandTournamentInfo
    {
        public long TournamentId;
        public double BuyIn;
        public double Rake;
        public Currencies? Currency;
        public int TableSize;
        public bool IsDoubleOrNothing;
        public bool HasBounty;

        public double BuyInWithRake => BuyIn + Rake;
    }
}
