using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved filter: the actions on each street and the hand options a hand must match. Every
	/// filter is also a stat, counting the hands that hit it (cases) and could have (opps).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Filter : MultiEntity
	{
		/// <summary>
		/// Only streets that set something are stored; a missing street places no condition.
		/// </summary>
		[ProtoMember(1)]
		public List<StreetFilterOptions> Streets;

		[ProtoMember(2)]
		public Dictionary<HandOptionParameters, double> HandOptions;

		/// <summary>
		/// Ids of the board groups the postflop diagram of this filter is split into; empty means
		/// the groups set in ConfigPostflopDiagram.
		/// </summary>
		[ProtoMember(3)]
		public List<int> GroupsIds;

		/// <summary>
		/// IsRequired makes protobuf-net write false too, so a stored false is not replaced by the
		/// constructor's true on load.
		/// </summary>
		[ProtoMember(4, IsRequired = true)]
		public bool BuildSecondDiagram;

		[ProtoMember(5)]
		public bool IsAutoDescriptionHidden;

		[ProtoMember(6)]
		public HandStrengthFilter HandStregth;

		/// <summary>
		/// Ids of the board groups the stats of this filter are split into by board; empty means
		/// the groups set in ConfigBoardGroups.
		/// </summary>
		[ProtoMember(7)]
		public List<int> BoardGroupsIds;

		/// <summary>
		/// The bet sizes this filter's bet-sizing stats are split by; with no options the sizes set
		/// in ConfigBetSizing are used.
		/// </summary>
		[ProtoMember(8)]
		public ConfigBetSizing BetSizing;

		/// <summary>
		/// The streets are alternatives: a hand matching the actions of any one of them hits.
		/// </summary>
		[ProtoMember(9)]
		public bool IsStreetsOR;

		public Filter()
		{
			Streets = new List<StreetFilterOptions>();
			HandOptions = new Dictionary<HandOptionParameters, double>();
			GroupsIds = new List<int>();
			BuildSecondDiagram = true;
			HandStregth = new HandStrengthFilter();
			BoardGroupsIds = new List<int>();
			BetSizing = new ConfigBetSizing();
		}

		/// <summary>
		/// A hand strength condition sets a board texture, so the filter can only be checked
		/// with the board cards known.
		/// </summary>
		public bool DependsOnBoard()
		{
			return HandStregth.Card.GetAllCells().Any(x => x.RequiresBoardHit);
		}

		/// <summary>
		/// The preflop range is not full or a hand strength condition sets a made hand, so the
		/// filter can only be checked with the player's hole cards known.
		/// </summary>
		public bool DependsOnHoleCardsPs()
		{
			return !HandStregth.IsFullPreflopRange
			       || HandStregth.Card.GetAllCells().Any(x => x.FlopHandValueMask != 0 || x.TurnHandValueMask != 0 || x.RiverHandValueMask != 0);
		}

		/// <summary>
		/// A builder working on a copy of the loaded filter with this name; throws when there is
		/// none.
		/// </summary>
		public static StatBuilder Clone(string name)
		{
			return Clone(Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(name), null);
		}

		/// <summary>
		/// A builder working on a deep copy of filter, so changes made through it leave filter as
		/// it is. The copy has no id yet, so the builder's Build gives it a new one, and it belongs
		/// to no pack. A null newName keeps the original name.
		/// </summary>
		public static StatBuilder Clone(Filter filter, string newName)
		{
			Filter copy = ProtoHelper.Deserialize<Filter>(ProtoHelper.SerializeToBytes(filter));
			copy.Id = 0;
			copy.IsBase = false;
			copy.PackId = null;
			copy.PackName = null;
			if (newName != null)
				copy.Name = newName;

			return new StatBuilder(copy);
		}

		/// <summary>
		/// The options the filter sets for the street; null when it sets none.
		/// </summary>
		public StreetFilterOptions GetStreetOptions(Streets street)
		{
			return Streets.FirstOrDefault(x => x.Street == street);
		}

		/// <summary>
		/// Every action of every row on the street, in row order; empty when the street sets no
		/// actions.
		/// </summary>
		public List<ActionInFilter> GetAllActions(Streets street)
		{
			return Streets.Where(x => x.Street == street)
				.SelectMany(x => x.ActionRows)
				.SelectMany(x => x.Actions)
				.ToList();
		}

		public List<ActionInFilter> GetAllPlayerActions(Streets street)
		{
			return GetAllActions(street).Where(x => x.IsPlayersAction).ToList();
		}

		/// <summary>
		/// For each action row on the street, the first action matching predicate; rows with no
		/// match add nothing.
		/// </summary>
		public List<ActionInFilter> GetFirstActions(Func<ActionInFilter, bool> predicate, Streets street)
		{
			return Streets.Where(x => x.Street == street)
				.SelectMany(x => x.ActionRows)
				.Select(x => x.Actions.FirstOrDefault(predicate))
				.Where(x => x != null)
				.ToList();
		}

		/// <summary>
		/// GetFirstActions on the earliest street where an action matches; empty when none does.
		/// </summary>
		public List<ActionInFilter> GetFirstActions(Func<ActionInFilter, bool> predicate)
		{
			return Streets.Select(x => x.Street).Distinct().OrderBy(x => x)
				.Select(x => GetFirstActions(predicate, x))
				.FirstOrDefault(x => x.Count > 0) ?? new List<ActionInFilter>();
		}

		/// <summary>
		/// The options of the street, added empty first when the filter has none for it.
		/// </summary>
		public StreetFilterOptions GetOrCreateStreetOptions(Streets street)
		{
			StreetFilterOptions options = Streets.FirstOrDefault(x => x.Street == street);
			if (options == null)
			{
				options = new StreetFilterOptions { Street = street };
				Streets.Add(options);
			}

			return options;
		}

		/// <summary>
		/// The filter sets no hand option.
		/// </summary>
		public bool IsHandOptionsDefault()
		{
			return HandOptions == null || HandOptions.Count == 0;
		}

		/// <summary>
		/// Whether the player's last action, on the latest street where the player acts, is a
		/// call. Null when the filter sets no action of the player.
		/// </summary>
		public bool? IsLastPlayersActionCall()
		{
			ActionInFilter lastPlayersAction = GetLastPlayersAction();

			if (lastPlayersAction == null)
				return null;

			return lastPlayersAction.Type == ActionTypes.Call;
		}

		/// <summary>
		/// Whether the player's last action, on the latest street where the player acts, is a
		/// raise. Null when the filter sets no action of the player, or when its rows there end in
		/// different actions of the player (VPIP's call or raise).
		/// </summary>
		public bool? IsLastPlayersActionRaise()
		{
			ActionInFilter lastPlayersAction = GetLastPlayersAction();

			if (lastPlayersAction == null)
				return null;

			Poker.Streets street = GetCaseStreet();
			if (Streets.Where(x => x.Street == street).SelectMany(x => x.ActionRows)
			    .Select(x => x.Actions.LastOrDefault(a => a.IsPlayersAction))
			    .Any(x => x != null && x.Type != lastPlayersAction.Type))
				return null;

			return lastPlayersAction.Type == ActionTypes.Raise;
		}

		/// <summary>
		/// The player's last action on the latest street where the player acts; null when the
		/// filter sets no action of the player.
		/// </summary>
		private ActionInFilter GetLastPlayersAction()
		{
			return Streets
				.OrderBy(x => x.Street)
				.Select(x => GetAllPlayerActions(x.Street).LastOrDefault())
				.LastOrDefault(x => x != null);
		}

		/// <summary>
		/// The street whose hands the filter's stats describe: that of the player's last action, or
		/// the last street setting actions when the filter sets none of the player's (preflop when
		/// it sets none at all), as the filter is checked against hands.
		/// </summary>
		public Streets GetCaseStreet()
		{
			var proxy = new FilterCheckProxy(this);
			return proxy.CaseStreet ?? proxy.StreetRows.Select(x => x.Key).LastOrDefault();
		}

		public bool IsPreflopFilter()
		{
			return GetCaseStreet() == Poker.Streets.Preflop;
		}

		/// <summary>
		/// True when the filter sets actions on preflop only and every one of them is a call, as a
		/// limp filter does.
		/// </summary>
		public bool ContainsOnlyPreflopCallActions()
		{
			List<ActionInFilter> preflopActions = GetAllActions(Poker.Streets.Preflop);
			return preflopActions.Count > 0
				&& preflopActions.All(x => x.Type == ActionTypes.Call)
				&& Streets.Where(x => x.Street != Poker.Streets.Preflop).All(x => x.ActionRows.All(r => r.Actions.Count == 0));
		}

		/// <summary>
		/// The filter's own bet sizes, or those of ConfigBetSizing when it has none.
		/// </summary>
		public List<BetSizingOption> GetBetSizingOptions()
		{
			return BetSizing != null && BetSizing.BetSizingOptions.Count > 0 ? BetSizing.BetSizingOptions : ConfigBetSizing.I.BetSizingOptions;
		}

		/// <summary>
		/// The filter's own board groups, or the board groups ConfigBoardGroups sets for the
		/// filter's street when it has none; none for a preflop filter.
		/// </summary>
		public List<int> GetBoardGroupIds()
		{
			if (BoardGroupsIds.Count > 0)
				return BoardGroupsIds;

			return GetStreetGroupIds(ConfigBoardGroups.I.FlopGroups, ConfigBoardGroups.I.TurnGroups, ConfigBoardGroups.I.RiverGroups);
		}

		/// <summary>
		/// The filter's own postflop diagram groups, or the groups ConfigPostflopDiagram sets for
		/// the filter's street when it has none; none for a preflop filter.
		/// </summary>
		public List<int> GetPostflopGroupsIds()
		{
			if (GroupsIds.Count > 0)
				return GroupsIds;

			return GetStreetGroupIds(ConfigPostflopDiagram.I.FlopGroups, ConfigPostflopDiagram.I.TurnGroups, ConfigPostflopDiagram.I.RiverGroups);
		}

		private List<int> GetStreetGroupIds(List<int> flopGroups, List<int> turnGroups, List<int> riverGroups)
		{
			switch (GetCaseStreet())
			{
				case Poker.Streets.Flop:
					return flopGroups;
				case Poker.Streets.Turn:
					return turnGroups;
				case Poker.Streets.River:
					return riverGroups;
				default:
					return new List<int>();
			}
		}
	}
}
