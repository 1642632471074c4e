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
    }
}
