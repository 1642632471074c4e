using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// Focuses one given player in every hand he sat in.
    /// </summary>
    public class SingleFocusedPlayerProvider : IFocusedPlayerProvider
    {
        private readonly NicknameRoom player;

        public SingleFocusedPlayerProvider(NicknameRoom player)
        {
            this.player = player;
        }

        public string GetPlayerInFocus(Hand hand)
        {
            return hand.Room == player.Room && hand.FindPlayer(player.Nickname) != null ? player.Nickname : null;
        }
    }
}
