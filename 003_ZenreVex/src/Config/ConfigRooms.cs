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
	}
}
