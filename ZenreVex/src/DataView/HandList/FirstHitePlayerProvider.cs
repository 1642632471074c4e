using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// Focuses the first of the provider's players (an alias' players in order) who sat in the
    /// hand, in the hand's room.
    /// </summary>
    public class FirstHitePlayerProvider : IFocusedPlayerProvider
    {
        private readonly IPlayersProvider players;

        public FirstHitePlayerProvider(IPlayersProvider players)
        {
            this.players = players;
        }

        public string GetPlayerInFocus(Hand hand)
        {
            return players.GetPlayers().FirstOrDefault(x => x.Room == hand.Room && hand.FindPlayer(x.Nickname) != null).Nickname;
        }
    }
}
