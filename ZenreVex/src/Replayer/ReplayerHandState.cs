using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// One step of a replayed hand: the first state has the blinds posted, each action and each
    /// street dealt adds one, and the final one has the pot given to the winners.
    /// </summary>
    public class ReplayerHandState
    {
        public int StateIndex;
        public Streets Street;

        /// <summary>
        /// Every chip put in so far, the current street's bets included; 0 in the final state.
        /// </summary>
        public double Pot;
        public double PotInBB;

        /// <summary>
        /// The chips in the middle: the pot when the street began; 0 in the final state.
        /// </summary>
        public double InitialPot;
        public double InitialPotInBB;

        /// <summary>
        /// Board cards dealt up to the street; null preflop.
        /// </summary>
        public List<Card> BoardCards;

        /// <summary>
        /// Null when the player to act faces no bet.
        /// </summary>
        public PotOdds PotOdds;

        public List<ReplayerSeatState> Seats;

        /// <summary>
        /// The hand's last action taken up to this state; null before the first one.
        /// </summary>
        public ActionInHand LastActionInHand;

        public bool IsFinalState;

        public bool IsFirstState => StateIndex == 0;

        public ReplayerSeatState GetSeatState(string nickname)
        {
            return Seats.FirstOrDefault(x => x.Nickname == nickname);
        }
    }
}
