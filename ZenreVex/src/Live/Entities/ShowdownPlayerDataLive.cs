using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// Cards a player showed; seats are numbered from 0.
    /// </summary>
    public class ShowdownPlayerDataLive
    {
        public int SeatNmb;
        public PocketCards PocketCards;

        /// <summary>
        /// Hand records number seats from 1, so seat 3 there is seat 2 here.
        /// </summary>
        public static ShowdownPlayerDataLive FromPlayerInHand(PlayerInHand player)
        {
            return new ShowdownPlayerDataLive
            {
                SeatNmb = player.SeatNmb - 1,
                PocketCards = player.PocketCards,
            };
        }
    }
}
