using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	/// <summary>
	/// Replayer settings.
	/// </summary>
	[ProtoContract]
	public class ConfigReplayer : SingleFileObject<ConfigReplayer>
	{
		private static ConfigReplayer instance;
		public static ConfigReplayer I => instance ?? (instance = new ConfigReplayer().Load());

		/// <summary>
		/// The replayer's HUD and the HUD at the tables share their saved positions and follow
		/// each other's moves.
		/// </summary>
		[ProtoMember(1)]
		public bool SynscronizeHUDWithRealGame;

		/// <summary>
		/// Pots, bets and stacks are shown in big blinds.
		/// </summary>
		[ProtoMember(2)]
		public bool ShowBbsInsteadOfAmounts;

		/// <summary>
		/// The hero's cards are face up from the start, not only at showdown.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public bool ShowHerosCards = true;

		/// <summary>
		/// The other players' known cards are face up from the start, not only at showdown.
		/// </summary>
		[ProtoMember(4)]
		public bool ShowOpponentsCards;

		/// <summary>
		/// The replayer profile (its RootDir) chosen for each room's hands.
		/// </summary>
		[ProtoMember(5)]
		public Dictionary<Rooms, string> ReplayersForRooms = new Dictionary<Rooms, string>();
	}
}
