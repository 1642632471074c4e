using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// The game types the user keeps statistics apart by. Each new game type takes an id that no
	/// game type, saved or handed out before, has had.
	/// </summary>
	[ProtoContract]
	public class ConfigGameTypes : SingleFileObject<ConfigGameTypes>
	{
		[ProtoMember(1, OverwriteList = true)]
		public List<GameTypeOption> GameTypes = new List<GameTypeOption>();

		/// <summary>
		/// The last id handed out, so game types created but not saved yet keep distinct ids.
		/// </summary>
		[ProtoMember(2)]
		int lastGameTypeOptionId;

		/// <summary>
		/// The user chose profiles for game types at a table, so the profiles dialog asks again
		/// before an import.
		/// </summary>
		[ProtoMember(3)]
		public bool RequiresProfilesDialog;

		/// <summary>
		/// The game types chosen in a table's HUD menu, the latest first.
		/// </summary>
		[ProtoMember(4, OverwriteList = true)]
		public List<GameTypeOption> PreviousGameTypesInHud = new List<GameTypeOption>();

		private static ConfigGameTypes instance;
		public static ConfigGameTypes I => instance ?? (instance = new ConfigGameTypes().Load());

		/// <summary>
		/// Loads the saved game types; with none saved, cash and tournament game types for no limit,
		/// pot limit and limit, each over any players, table size and stake, so every hand has one.
		/// </summary>
		public override ConfigGameTypes Load()
		{
			base.Load();
			if (GameTypes.Count == 0)
			{
				foreach (bool isCash in new[] { true, false })
				{
					for (int limit = 0; limit < 3; limit++)
					{
						GameTypeOption option = NewGameTypeOptionUniqueId();
						option.GameType = new GameType { IsCash = isCash, IsTourney = !isCash, IsNoLimit = limit == 0, IsPotLimit = limit == 1, IsLimit = limit == 2, PlayersInHandRange = new Range(2, 10), TableSizeRange = new Range(2, 10), BBAmountRange = new Range(0, double.PositiveInfinity) };
						GameTypes.Add(option);
					}
				}
			}
			return this;
		}

		/// <summary>
		/// The first configured game type; null when there is none.
		/// </summary>
		public GameTypeOption FirstGameType => GameTypes.FirstOrDefault();

		/// <summary>
		/// The configured game type with this id; null when there is none.
		/// </summary>
		public GameTypeOption FindGameType(int id)
		{
			return GameTypes.FirstOrDefault(x => x.Id == id);
		}

		public GameTypeOption GetGameTypeOrThrow(int id)
		{
			return FindGameType(id) ?? throw new InvalidOperationException($"No game type with id {id} is configured");
		}

		/// <summary>
		/// A new game type whose id is one above the highest id in use; with game types 1 and 4
		/// saved it gets 5. The id is remembered once the settings are saved.
		/// </summary>
		public GameTypeOption NewGameTypeOptionUniqueId()
		{
			int highestId = GameTypes.Count > 0 ? GameTypes.Max(x => x.Id) : 0;
			lastGameTypeOptionId = Math.Max(lastGameTypeOptionId, highestId) + 1;

			return new GameTypeOption { Id = lastGameTypeOptionId };
		}
	}
}
