using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// One seated player at one step of a replayed hand. Amounts are in the hand's chips, the InBB
    /// ones in big blinds.
    /// </summary>
    public class ReplayerSeatState
    {
        public string Nickname;
        public int SeatNmb;
        public bool IsDealer;
        public bool IsHero;

        /// <summary>
        /// Dealt into the hand; a player sitting out has no cards and never acts.
        /// </summary>
        public bool IsDealtIn;

        public double Stacksize;
        public double StacksizeInBB;

        /// <summary>
        /// Chips put in front of the player on the current street; in the final state what the
        /// player collected from the pot.
        /// </summary>
        public double BetAmount;
        public double BetAmountInBB;

        /// <summary>
        /// What the player collected from the pot; above 0 only in the final state.
        /// </summary>
        public double WonAmount;

        public bool IsFolded;

        /// <summary>
        /// The player acts next.
        /// </summary>
        public bool IsActive;

        /// <summary>
        /// The action that led to this step when the player made it; Undefined otherwise.
        /// </summary>
        public ActionTypes LastAction;

        /// <summary>
        /// The pocket cards shown face up; null when they are hidden or unknown.
        /// </summary>
        public List<Card> ShownCards;

        /// <summary>
        /// Cards dealt to the player, shown face down when not in ShownCards.
        /// </summary>
        public int CardsCount;

        public bool IsAllin => IsDealtIn && !IsFolded && Stacksize <= 1e-9;
    }
}
