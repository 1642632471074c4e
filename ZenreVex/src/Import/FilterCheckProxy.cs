using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	/// <summary>
	/// A filter prepared for checking hands. Each action row of a street is a line of actions in
	/// the order they are made; the rows of one street are alternatives. Villains' folds, checks
	/// and calls that a row does not name are passed over; a bet or raise it does not name breaks
	/// the row. The player's last action in the filter is its case: the player has the
	/// opportunity when the hand reaches that action's turn, and the case when the player makes
	/// it.
	/// </summary>
	public partial class FilterCheckProxy
	{
		public readonly Filter Filter;

		/// <summary>
		/// The filter the proxy was prepared from, as the HUD names it.
		/// </summary>
		public Filter BaseFilter => Filter;

		/// <summary>
		/// The streets that set actions, in street order; rows without actions are left out.
		/// </summary>
		public readonly List<KeyValuePair<Streets, List<List<ActionInFilter>>>> StreetRows;

		/// <summary>
		/// The street of the case action; null when the filter sets no action of the player.
		/// </summary>
		public readonly Streets? CaseStreet;

		/// <summary>
		/// The player's last action in the filter; null when it sets none or its rows end in
		/// different actions of the player (VPIP's call or raise). Worked out on first use, as the
		/// filter makes a proxy of its own to find its case street.
		/// </summary>
		private readonly Lazy<ActionTypes?> lastPlayersActionType;

		public FilterCheckProxy(Filter filter)
		{
			Filter = filter;
			StreetRows = filter.Streets
				.Select(x => new KeyValuePair<Streets, List<List<ActionInFilter>>>(x.Street, x.ActionRows.Where(r => r.Actions.Count > 0).Select(r => r.Actions).ToList()))
				.Where(x => x.Value.Count > 0)
				.OrderBy(x => x.Key)
				.ToList();
			var playersStreets = StreetRows.Where(x => x.Value.Any(r => r.Any(a => a.IsPlayersAction))).ToList();
			CaseStreet = playersStreets.Count == 0 ? (Streets?)null : playersStreets.Last().Key;
			lastPlayersActionType = new Lazy<ActionTypes?>(() => CaseStreet == null || filter.IsLastPlayersActionRaise() == null ? (ActionTypes?)null : filter.GetAllPlayerActions(CaseStreet.Value).Last().Type);
		}

		public bool IsPreflopFilter => (CaseStreet ?? StreetRows.Select(x => x.Key).LastOrDefault()) == Streets.Preflop;

		/// <summary>
		/// How the hand meets the filter for the player; null when the hand gives the player no
		/// opportunity.
		/// </summary>
		public CheckFilterData Check(Hand hand, PlayerInHand player)
		{
			if (Filter.IsStreetsOR && orStreet == null && Filter.Streets.Count > 1)
				return CheckStreetsOR(hand, player);
			if (!HitsHandOptions(hand, player) || !HitsStreetDetails(hand))
				return null;

			bool opp = true;
			bool isCase = true;
			ActionInHand hitedAction = null;
			foreach (var street in StreetRows)
			{
				var actions = hand.StreetDatas.FirstOrDefault(x => x.Street == street.Key)?.Actions;
				if (actions == null)
				{
					if (CaseStreet == null || street.Key <= CaseStreet)
						return null;
					isCase = false;
					break;
				}

				if (street.Key == CaseStreet)
				{
					bool rowOpp = false;
					bool rowCase = false;
					foreach (var row in street.Value)
					{
						var rowResult = MatchRow(row, actions, hand, player, out ActionInHand rowAction);
						if (rowResult == RowResult.Broken)
							continue;
						if (!rowOpp || rowResult == RowResult.Case && !rowCase)
							hitedAction = rowAction;
						rowOpp = true;
						rowCase |= rowResult == RowResult.Case;
					}

					opp = rowOpp;
					isCase = rowCase;
					if (!opp)
						return null;
				}
				else if (street.Value.All(row => MatchRow(row, actions, hand, player, out ActionInHand unused) != RowResult.Case))
				{
					// A street before the case street must be played as the filter sets it; one
					// after it only decides the case.
					if (CaseStreet == null || street.Key < CaseStreet)
						return null;
					isCase = false;
				}
			}

			// A filter setting no action of the player counts every hand whose actions it matched.
			opp = CaseStreet != null || isCase;
			if (!opp)
				return null;
			if (!HitsHandStrength(hand, player, ref isCase))
				return null;

			var allActions = hand.StreetDatas.SelectMany(x => x.Actions).ToList();
			int hitedIndex = hitedAction == null ? -1 : allActions.IndexOf(hitedAction);
			return new CheckFilterData
			{
				HitCaseOpp = new HitCaseOpp { Hit = isCase, Case = isCase, Opp = true },
				Filter = Filter,
				FilterShortId = Filter.ShortId,
				IsPreflopFilter = IsPreflopFilter,
				Hand = hand,
				PlayerInHand = player,
				HitedAction = hitedAction,
				NextHerosAction = hitedIndex < 0 ? null : allActions.Skip(hitedIndex + 1).FirstOrDefault(x => x.Nickname == player.Nickname),
				NextVillainsAction = hitedIndex < 0 ? null : allActions.Skip(hitedIndex + 1).FirstOrDefault(x => x.Nickname != player.Nickname),
				LastHerosActionTypeInFilter = lastPlayersActionType.Value,
				AmountWon = player.AmountWonInHand,
				ActionProfit = hitedAction == null ? player.AmountWonInHand : player.AmountWonInHand + hitedAction.InvestedBeforeAction,
				BetSizingData = GetBetSizingData(hand, player, hitedAction, isCase)
			};
		}

		private enum RowResult
		{
			Broken,
			Opp,
			Case
		}

		/// <summary>
		/// Opp when the player came to act at the row's case action and did not make it; Case when
		/// every action of the row was made, the case action included.
		/// </summary>
		private static RowResult MatchRow(List<ActionInFilter> row, List<ActionInHand> actions, Hand hand, PlayerInHand player, out ActionInHand hitedAction)
		{
			hitedAction = null;
			Dictionary<int, string> playerIds = null;
			int caseIndex = row.FindLastIndex(x => x.IsPlayersAction);
			int k = 0;
			foreach (var action in actions)
			{
				if (k == row.Count)
					break;

				var expected = row[k];
				var actor = action.Nickname == player.Nickname ? player : hand.FindPlayer(action.Nickname);
				if (actor == player)
				{
					if (!expected.IsPlayersAction || (expected.Positions & player.Position) == 0 || !ActorHits(expected, action, hand, player, ref playerIds))
						return RowResult.Broken;

					bool hits = ActionHits(expected, action, hand, actor);
					if (k == caseIndex)
					{
						hitedAction = action;
						if (!hits)
							return RowResult.Opp;
					}
					else if (!hits)
					{
						return RowResult.Broken;
					}

					k++;
				}
				else if (!expected.IsPlayersAction && (expected.Positions & actor.Position) != 0 && ActionHits(expected, action, hand, actor) && ActorHits(expected, action, hand, player, ref playerIds))
				{
					k++;
				}
				else if (action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise)
				{
					return RowResult.Broken;
				}
			}

			if (k == row.Count)
				return RowResult.Case;
			return k > caseIndex && caseIndex >= 0 ? RowResult.Opp : RowResult.Broken;
		}

		private static bool ActionHits(ActionInFilter expected, ActionInHand action, Hand hand, PlayerInHand actor)
		{
			var type = action.Type == ActionTypes.CallBBV1 ? ActionTypes.Call : action.Type;
			if (expected.Type != type)
				return false;

			foreach (var par in expected.Pars)
			{
				// A flag (the parameters before the ranges) holding 0 asks for its opposite, as the
				// parameter helpers read it (EnumParametersHelper.GetBool).
				bool negated = par.Key < ActionParameters.AmountInBBLeft && par.Value == 0;
				if (ParameterHits(par.Key, par.Value, action, hand, actor) == negated)
					return false;
			}

			return true;
		}

		private static bool ParameterHits(ActionParameters parameter, double value, ActionInHand action, Hand hand, PlayerInHand actor)
		{
			switch (parameter)
			{
				case ActionParameters.OnlyAllin:
					return action.IsAlmostAllin;
				case ActionParameters.ExcludeAllin:
					return !action.IsAlmostAllin;
				case ActionParameters.IsRaisePossible:
					return action.IsRaisePossible;
				case ActionParameters.AmountInBBLeft:
					return action.AmountEffInBB >= value;
				case ActionParameters.AmountInBBRight:
					return action.AmountEffInBB <= value;
				case ActionParameters.AmountInMLeft:
					return action.AmountEffInM >= value;
				case ActionParameters.AmountInMRight:
					return action.AmountEffInM <= value;
				case ActionParameters.AmountToPotLeft:
					return action.AmountToPot >= value;
				case ActionParameters.AmountToPotRight:
					return action.AmountToPot <= value;
				case ActionParameters.AmountToPrevActionLeft:
					return action.AmountToPrevAction >= value;
				case ActionParameters.AmountToPrevActionRight:
					return action.AmountToPrevAction <= value;
				case ActionParameters.EffStacksizeInBBLeft:
					return action.EffStacksizeInBB >= value;
				case ActionParameters.EffStacksizeInBBRight:
					return action.EffStacksizeInBB <= value;
				case ActionParameters.EffStacksizeInMLeft:
					return action.EffStacksizeInM >= value;
				case ActionParameters.EffStacksizeInMRight:
					return action.EffStacksizeInM <= value;
				case ActionParameters.EffStacksizeToPrevActionLeft:
					return action.EffStacksizeToPrevAction >= value;
				case ActionParameters.EffStacksizeToPrevActionRight:
					return action.EffStacksizeToPrevAction <= value;
				default:
					return ParameterHitsInHand(parameter, value, action, hand, actor);
			}
		}

		private bool HitsHandOptions(Hand hand, PlayerInHand player)
		{
			return Filter.HandOptions.All(x => HandOptionHits(x.Key, x.Value, hand, player));
		}

		private static bool HandOptionHits(HandOptionParameters option, double value, Hand hand, PlayerInHand player)
		{
			switch (option)
			{
				case HandOptionParameters.BBLeft:
					return hand.BBAmount >= value;
				case HandOptionParameters.BBRight:
					return hand.BBAmount <= value;
				case HandOptionParameters.AnteLeft:
					return hand.Ante >= value;
				case HandOptionParameters.AnteRight:
					return hand.Ante <= value;
				case HandOptionParameters.PlayersInHandLeft:
					return hand.ActivePlayersCount >= value;
				case HandOptionParameters.PlayersInHandRight:
					return hand.ActivePlayersCount <= value;
				case HandOptionParameters.IsZoom:
					return hand.IsZoom == (value != 0);
				default:
					return OtherHandOptionHits(option, value, hand, player);
			}
		}

		/// <summary>
		/// Throws NotSupportedException when the filter sets a condition hands are not checked
		/// for, so that no statistics are built for it.
		/// </summary>
		public void ThrowIfNotSupported()
		{
			foreach (var option in Filter.HandOptions)
				HandOptionHits(option.Key, option.Value, new Hand(), new PlayerInHand(null));
		}
	}
}
