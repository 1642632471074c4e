using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	/// <summary>
	/// The user's settings for each room.
	/// </summary>
	[ProtoContract]
	public class ConfigRooms : SingleFileObject<ConfigRooms>
	{
		private static ConfigRooms instance;

		public static ConfigRooms I => instance ?? (instance = new ConfigRooms().Load());

		[ProtoMember(1)]
		public List<RoomOptions> RoomsOptions = new List<RoomOptions>();

		/// <summary>
		/// The hero name the user set for the room; null when none is set.
		/// </summary>
		public string GetHeroname(Rooms room)
		{
			var heroname = RoomsOptions.FirstOrDefault(x => x.Room == room)?.HeroName;
			return string.IsNullOrWhiteSpace(heroname) ? null : heroname;
		}

		/// <summary>
		/// The seat the room's client shows the hero on at tables of this size; 0 when the user
		/// set none, so the tables are shown as dealt.
		/// </summary>
		public int GetPreferedSeat(int tableSize, Rooms room)
		{
			var options = RoomsOptions.FirstOrDefault(x => x.Room == room);
			return options?.SeatOptions == null || options.SeatOptions.Count == 0 ? 0 : options.GetPreferedSeat(tableSize);
		}
	}
}
