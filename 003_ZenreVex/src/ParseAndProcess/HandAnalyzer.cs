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
        private readonly IActionHitsStatRanges actionHitsStatRanges;

        public HandAnalyzer(Hand hand, IActionHitsStatRanges actionHitsStatRanges)
        {
            this.hand = hand;
            this.actionHitsStatRanges = actionHitsStatRanges;
        }

        /// <summary>
        /// The nicknames of the players who made the filter's case in the hand so far and whose
        /// statistics fall inside the ranges the filter sets on the player's actions.
        /// </summary>
        public List<string> CheckCases(FilterCheckProxy filterCheckProxy)
        {
            var statRanges = filterCheckProxy.StreetRows
                .SelectMany(x => x.Value)
                .SelectMany(x => x)
                .Where(x => x.IsPlayersAction && x.StatRanges != null)
                .SelectMany(x => x.StatRanges)
                .ToList();

            return hand.Players
                .Where(x => filterCheckProxy.Check(hand, x)?.HitCaseOpp.Case == true)
                .Where(x => actionHitsStatRanges.Hits(x.Nickname, statRanges, hand.Room, hand.GameTypeOption, null))
                .Select(x => x.Nickname)
                .ToList();
        }
    }
}
