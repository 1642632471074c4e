using System;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A 2.0 player: the same nickname in two rooms is two players.
	/// </summary>
	[Serializable]
	public class Player
	{
		public string Nickname;
		public Rooms Room;
	}
}
