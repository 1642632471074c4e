/*
 * Builds showdown data from a parsed hand, one entry for each non-hero player whose pocket cards
 * are known.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Live.Entities;
using Common;


namespace ZenreVex.Live
{
    public class ShowdownDataLive
    {
        public List<ShowdownPlayerDataLive> PlayersData;


        public static ShowdownDataLive FromHand(Hand hand)
        {
            // Opponents with null PocketCards are left out, so a hand with no opponent cards shown
            // gives an empty list.
            return new ShowdownDataLive
            {
                PlayersData = hand.Players.Where(x => !x.IsHero && x.PocketCards != null).ToList(x => ShowdownPlayerDataLive.FromPlayerInHand(x)),
            };
        }
    }
}
