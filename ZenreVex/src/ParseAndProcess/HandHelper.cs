using System.Linq;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A finished hand as it stood at an earlier moment, for a HUD that follows a replayed hand.
    /// </summary>
    public static class HandHelper
    {
        /// <summary>
        /// The hand before anybody acted: blinds posted, no board; see GetPartialHandProcessed.
        /// </summary>
        public static Hand GetHandInInitialStateProcessed(Hand hand, IRegHelper regHelper)
        {
            return GetPartialHandProcessed(hand, -1, Streets.Preflop, regHelper);
        }

        /// <summary>
        /// A copy read again from the hand's history, holding the actions up to the one at
        /// lastActionIndex (counted over all streets, -1 for none) and the streets dealt up to
        /// lastStreet, processed with the regHelper (the registered one when null). Nobody has
        /// shown cards yet, so only the hero's are known; the players dealt in are those of the
        /// whole hand.
        /// </summary>
        public static Hand GetPartialHandProcessed(Hand hand, int lastActionIndex, Streets lastStreet, IRegHelper regHelper)
        {
            Hand partial = new Parsers.PokerStarsHandParser().Parse(hand.HHString);
            partial.HHString = hand.HHString;
            partial.IdInDatabase = hand.IdInDatabase;
            partial.GameTypeOption = hand.GameTypeOption;
            partial.IsDynamic = true;
            partial.IsInInitialState = lastActionIndex < 0;

            foreach (PlayerInHand player in partial.Players)
            {
                PlayerInHand original = hand.FindPlayer(player.Nickname);
                player.IsHero = original?.IsHero == true;
                player.IsSittingOut = original == null || original.IsSittingOut;
                if (!player.IsHero)
                    player.PocketCards = null;
            }

            var actions = partial.GetAllActions().Take(lastActionIndex + 1).ToList();
            partial.StreetDatas.RemoveAll(x => x.Street > lastStreet);
            partial.StreetDatas.ForEach(x => x.Actions.RemoveAll(y => !actions.Contains(y)));

            partial.Process(regHelper ?? global::Common.Workflow.Get<IRegHelper>() ?? new DataView.RegHelper_EveryoneFish());
            return partial;
        }
    }
}
