/*
 * Groups one filter match: the opponent hit case, the matched action and the player.
 */
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;

namespace ZenreVex
{
    public class CheckFilterResult
    {
        public HitCaseOpp HitCaseOpp;
        public ActionInHand HitedAction;
        public PlayerInHand PlayerInHand;
    }
}
