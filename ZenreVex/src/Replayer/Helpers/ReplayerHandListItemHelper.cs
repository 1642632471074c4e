/*
 * Turns parsed hands into replayer list rows. Each row gets the hand's final pot and showdown
 * flag, plus the named hero's VPIP flag and winnings when that player is found in the hand.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer.Helpers
{
    public class ReplayerHandListItemHelper
    {
        //---------------------------------------------------------------

        public static IEnumerable<ReplayerHandListItem> Convert(IEnumerable<Hand> hands, string heroname)
        {
            // Deferred: hands are converted only when the result is enumerated, and again on each
            // enumeration.
            return hands.Select(x => Convert(x, heroname));
        }


        public static ReplayerHandListItem Convert(Hand hand, string heroname)
        {
            ReplayerHandListItem item = new ReplayerHandListItem
            {
                Hand = hand,
                FinalPot = hand.FinalPotSize,
                HasShowdown = hand.HasShowDown
            };

            PlayerInHand hero = hand.FindPlayer(heroname);
            // A hand without the hero still yields a row, with the hero fields left at their
            // defaults.
            if (hero == null)
            {
                return item;
            }

            item.HeroDidVpip = hero.DidVpip;
            item.HeroAmountWon = hero.AmountWonInHand;

            return item;
        }
    }
}
