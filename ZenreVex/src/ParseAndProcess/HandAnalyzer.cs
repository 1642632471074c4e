using System.Collections.Generic;
using System.Linq;
using ZenreVex.Import;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Checks one state of a hand against prepared filters, player by player.
    /// </summary>
    public class HandAnalyzer
    {
        private readonly Hand hand;

        public HandAnalyzer(Hand hand, IActionHitsStatRanges actionHitsStatRanges)
        {
            this.hand = hand;
        }

        /// <summary>
        /// The nicknames of the players who made the filter's case in the hand so far; Check
        /// applies the filter's stat ranges, to the actor or to the villains left.
        /// </summary>
        public List<string> CheckCases(FilterCheckProxy filterCheckProxy)
        {
            return hand.Players
                .Where(x => filterCheckProxy.Check(hand, x)?.HitCaseOpp.Case == true)
                .Select(x => x.Nickname)
                .ToList();
        }
    }
}
