using System;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// The colour marker set on one player.
	/// </summary>
	[Serializable]
	public class PlayerColorMarker
	{
		public NicknameRoom Player;

		public ColorMarker ColorMarker;
	}
}
