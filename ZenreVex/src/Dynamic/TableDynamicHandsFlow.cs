using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Dynamic
{
    /// <summary>
    /// The hands received for one table as they are played: the current game and whether the
    /// hero has folded in it.
    /// </summary>
    public class TableDynamicHandsFlow
    {
        private readonly object syncRoot = new object();
        private Hand lastHand;

        /// <summary>
        /// The game number of the last hand received; 0 before any.
        /// </summary>
        public long СurrentGamenumber { get; private set; }

        /// <summary>
        /// The hero folded in the current game.
        /// </summary>
        public bool IsHerosFoldHappened { get; private set; }

        public void OnDynamicHandReceived(Hand hand)
        {
            lock (syncRoot)
            {
                if (hand.GameNumber != СurrentGamenumber)
                {
                    СurrentGamenumber = hand.GameNumber;
                    IsHerosFoldHappened = false;
                }

                var hero = hand.HeroPlayerByConfig;
                if (hero != null && hand.StreetDatas.SelectMany(x => x.Actions).Any(x => x.Nickname == hero.Nickname && x.Type == ActionTypes.Fold))
                    IsHerosFoldHappened = true;

                lastHand = hand;
            }
        }

        /// <summary>
        /// Null before any hand was received.
        /// </summary>
        public Hand GetLastHand()
        {
            lock (syncRoot)
                return lastHand;
        }
    }
}
