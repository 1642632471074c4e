/*
 * Builds serializable per-street summaries for hand plots and decides preflop acting order between
 * two players. FromStreetData copies a street's pot, board and player count. It then walks the
 * street's actions, collapsing each run of consecutive folds into one multiple-folds entry placed
 * before the next non-fold action. StraddleHelper compares two players' positions, but when
 * straddles are possible a posted straddle decides the result before positions are compared.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class StreetHandPlotInfo
    {
        [ProtoMember(1)]
        public Streets Street;

        [ProtoMember(2)]
        public double Pot;

        [ProtoMember(3)]
        public double PotInBb;

        [ProtoMember(4)]
        public string Board;

        [ProtoMember(5)]
        public int PlayersCount;

        [ProtoMember(6)]
        public List<IActionHandPlotInfo> Actions;

        public static StreetHandPlotInfo FromStreetData(StreetData streetData)
        {
            // Players counted include all-in players, since they are still in the hand though they
            // no longer act.
            StreetHandPlotInfo streetHandPlotInfo = new StreetHandPlotInfo
            {
                Street = streetData.Street,
                Pot = streetData.InitialPot,
                PotInBb = streetData.InitialPotInBB,
                PlayersCount = streetData.ActivePlayersCount + streetData.PlayersInAllinCount,
                Board = streetData.BoardCards?.AggregateToStr(x => x.Abbreviation),
                Actions = new List<IActionHandPlotInfo>()
            };

            // Counts folds since the last non-fold action. For example, fold, fold, call, fold
            // becomes a two-folds entry, then the call, then a one-fold entry.
            int foldsCount = 0;
            foreach (var action in streetData.Actions)
            {
                if (action.Type == ActionTypes.Fold)
                {
                    foldsCount++;
                    continue;
                }
                if (foldsCount > 0) streetHandPlotInfo.Actions.Add(new MultipleFoldsActionHandPlotInfo { FoldsCount = foldsCount });
                streetHandPlotInfo.Actions.Add(SingleActionHandPlotInfo.FromActionInHand(action));
                foldsCount = 0;
            }
            // Flushes folds that end the street; the loop only writes a fold run when a later
            // non-fold action follows it.
            if (foldsCount > 0) streetHandPlotInfo.Actions.Add(new MultipleFoldsActionHandPlotInfo { FoldsCount = foldsCount });
            return streetHandPlotInfo;
        }
    }

    /// <summary>
    /// Helper class for determining raiser and better_hand position based on straddle availability
    /// </summary>
    public class StraddleHelper
    {
        /// <summary>
        /// Checks if hero comes last (better than villain) preflop
        /// </summary>
        /// <param name="hasStraddle">Straddle available</param>
        /// <param name="firstPlayer">opener or raiser</param>
        /// <param name="secondPlayer">better_hand</param>
        public static bool ActsLastPreflop(bool hasStraddle, PlayerInHand firstPlayer, PlayerInHand secondPlayer)
        {
            if (!hasStraddle)
            {
                return firstPlayer.Position < secondPlayer.Position;
            }

            // If the first player posted the straddle the result is true, and the second player's
            // straddle is not checked. If neither posted, plain position order decides, as without
            // a straddle.
            if (firstPlayer.PostedStraddle)
            {
                return true;
            }

            if (secondPlayer.PostedStraddle)
            {
                return false;
            }

            return firstPlayer.Position < secondPlayer.Position;
        }
    }
}
