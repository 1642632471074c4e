using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	/// <summary>
	/// A badge of a player in a game type option that turned on or off.
	/// </summary>
	public class PlayersBadgeEventArgs
	{
		public readonly NicknameRoom Player;
		public readonly int BadgeId;
		public readonly GameTypeOption GameTypeOption;

		public PlayersBadgeEventArgs(NicknameRoom player, int badgeId, GameTypeOption gameTypeOption)
		{
			Player = player;
			BadgeId = badgeId;
			GameTypeOption = gameTypeOption;
		}
	}
}
