using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	/// <summary>
	/// The hero's nickname in each room, as the hands imported last showed it.
	/// </summary>
	[ProtoContract]
	public class ConfigHeronames : SingleFileObject<ConfigHeronames>
	{
		private static ConfigHeronames instance;

		public static ConfigHeronames I => instance ?? (instance = new ConfigHeronames().Load());

		[ProtoMember(1)]
		public Dictionary<Rooms, string> Heronames = new Dictionary<Rooms, string>();

		/// <summary>
		/// Null while no hand of the room has shown the hero.
		/// </summary>
		public string GetHeroname(Rooms room)
		{
			lock (Heronames)
				return Heronames.TryGetValue(room, out var heroname) ? heroname : null;
		}

		public void SetHeroname(Rooms room, string heroname)
		{
			lock (Heronames)
				Heronames[room] = heroname;
		}

		/// <summary>
		/// Keeps each room's hero name as the auto-imported hands show it.
		/// </summary>
		public void SubscribeToAutoImport()
		{
			Workflow.EventAggregator.GetEvent<Import.HandAutoImported>().Subscribe(OnHandAutoImported);
		}

		private void OnHandAutoImported(ParseAndProcess.Hand hand)
		{
			if (hand.HasHero && GetHeroname(hand.Room) != hand.Heroname)
			{
				SetHeroname(hand.Room, hand.Heroname);
				Save();
			}
		}
	}
}
