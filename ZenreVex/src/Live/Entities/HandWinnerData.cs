using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// A player who won chips in a live hand; seats are numbered from 0.
    /// </summary>
    public class HandWinnerData
    {
        public int SeatNmb;
        public string Nickname;

        /// <summary>
        /// Chips won from the pots, without any returned uncalled bet.
        /// </summary>
        public double Pot;

        /// <summary>
        /// The cards the winner showed; null when the hand was won without a showdown.
        /// </summary>
        public PocketCards Cards;
    }
}
