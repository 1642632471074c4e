using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// One street of a hand: the board cards dealt on it (none preflop) and the players' actions
    /// in order.
    /// </summary>
    public class StreetData
    {
        public Streets Street;

        /// <summary>
        /// Cards dealt on this street: three on the flop, one on the turn or river.
        /// </summary>
        public List<Card> StreetBoardCards;

        /// <summary>
        /// The single card dealt on the turn or river.
        /// </summary>
        public Card BoardStreetCard;

        public List<ActionInHand> Actions = new List<ActionInHand>();

        /// <summary>
        /// Pot when the street began (Hand.Process), in the hand's amounts and in big blinds.
        /// </summary>
        public double InitialPot;

        public double InitialPotInBB;

        /// <summary>
        /// Players in the hand when the street began who could still act, and those already
        /// all-in (Hand.Process).
        /// </summary>
        public int ActivePlayersCount;

        public int PlayersInAllinCount;

        /// <summary>
        /// Every board card dealt up to and including this street; null preflop (Hand.Process).
        /// </summary>
        public List<Card> BoardCards;
    }
}
