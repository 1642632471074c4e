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
	/// The hand options, street details, player ids and stat ranges of a filter, and its streets
	/// combined with OR.
	/// </summary>
	public partial class FilterCheckProxy
	{
		private static readonly IActionHitsStatRanges ActionHitsStatRanges = new ActionHitsRanges();

		/// <summary>
		/// The one street this proxy checks of a filter whose streets are combined with OR; null
		/// for a proxy of the whole filter.
		/// </summary>
		private readonly Streets? orStreet;

		private List<FilterCheckProxy> orStreetProxies;

		private FilterCheckProxy(Filter filter, Streets street) : this(filter)
		{
			orStreet = street;
			StreetRows = StreetRows.Where(x => x.Key == street).ToList();
			CaseStreet = StreetRows.Any(x => x.Value.Any(r => r.Any(a => a.IsPlayersAction))) ? street : (Streets?)null;
		}

		/// <summary>
		/// Each street is checked alone, with the hand options: the hand gives the opportunity when
		/// one street does, and is a case when one street is.
		/// </summary>
		private CheckFilterData CheckStreetsOR(Hand hand, PlayerInHand player)
		{
			var proxies = orStreetProxies ?? (orStreetProxies = Filter.Streets.Select(x => x.Street).Distinct().Select(x => new FilterCheckProxy(Filter, x)).ToList());
			var results = proxies.Select(x => x.Check(hand, player)).Where(x => x != null).ToList();
			var result = results.FirstOrDefault(x => x.HitCaseOpp.Case) ?? results.FirstOrDefault();
			if (result != null)
				result.IsPreflopFilter = IsPreflopFilter;
			return result;
		}

		/// <summary>
		/// The hand reached each street with details and began it with as many players (all-in
		/// ones included) and as large a pot, in big blinds, as they set.
		/// </summary>
		private bool HitsStreetDetails(Hand hand)
		{
			foreach (var street in Filter.Streets.Where(x => x.StreetDetails != null && (orStreet == null || x.Street == orStreet)))
			{
				var data = hand.GetStreetData(street.Street);
				var details = street.StreetDetails;
				if (details.InitialPlayersCountRange != null && (data == null || !details.InitialPlayersCountRange.Contains(data.ActivePlayersCount + data.PlayersInAllinCount)))
					return false;
				if (details.InitialPotRange != null && (data == null || !details.InitialPotRange.Contains(data.InitialPotInBB)))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Whether the one who made the action is who the filter's action names: his stored stats
		/// lie in its stat ranges (those of every other villain left in the hand, when the ranges
		/// are applied to them), and the actions of a row with one player id are made by one player.
		/// </summary>
		private static bool ActorHits(ActionInFilter expected, ActionInHand action, Hand hand, PlayerInHand player, ref Dictionary<int, string> playerIds)
		{
			if (expected.StatRanges.Count > 0)
			{
				var nicknames = expected.IsStatRangesAppliedToLeftVillains ? action.VillainsLeftInHand.Where(x => x != player.Nickname) : new[] { action.Nickname };
				if (!nicknames.All(x => ActionHitsStatRanges.Hits(x, expected.StatRanges, hand.Room, hand.GameTypeOption, null)))
					return false;
			}

			if (expected.PlayerId == 0)
				return true;
			if (playerIds == null)
				playerIds = new Dictionary<int, string>();
			if (playerIds.TryGetValue(expected.PlayerId, out string nickname))
				return nickname == action.Nickname;
			playerIds.Add(expected.PlayerId, action.Nickname);
			return true;
		}

		/// <summary>
		/// Hero is the hand's hero; PlayersPosition is the position of the player the filter is
		/// checked for. The big blind and buy-in limits are in the hand's money, as the licence's
		/// stakes: a big blind limit holds for cash hands, a buy-in limit for tournament hands.
		/// </summary>
		private static bool OtherHandOptionHits(HandOptionParameters option, double value, Hand hand, PlayerInHand player)
		{
			switch (option)
			{
				case HandOptionParameters.ChipsumLeft:
					return hand.Chipsum >= value;
				case HandOptionParameters.ChipsumRight:
					return hand.Chipsum <= value;
				case HandOptionParameters.HeroOnBb:
					return IsOn(hand, Positions.BB, x => x.IsHero) == (value != 0);
				case HandOptionParameters.HeroOnSB:
					return IsOn(hand, Positions.SB, x => x.IsHero) == (value != 0);
				case HandOptionParameters.HeroOnSBOrBB:
					return IsOn(hand, Positions.SB | Positions.BB, x => x.IsHero) == (value != 0);
				case HandOptionParameters.HeroOnStraddle:
					return IsOn(hand, Positions.Straddle, x => x.IsHero) == (value != 0);
				case HandOptionParameters.FishOnBB:
					return IsOn(hand, Positions.BB, x => !x.IsReg) == (value != 0);
				case HandOptionParameters.FishOnSB:
					return IsOn(hand, Positions.SB, x => !x.IsReg) == (value != 0);
				case HandOptionParameters.FishOnSBorBB:
					return IsOn(hand, Positions.SB | Positions.BB, x => !x.IsReg) == (value != 0);
				case HandOptionParameters.RegsOnBlinds:
					return !IsOn(hand, Positions.SB | Positions.BB, x => !x.IsReg) == (value != 0);
				case HandOptionParameters.IsFishOnStraddle:
					return IsOn(hand, Positions.Straddle, x => !x.IsReg) == (value != 0);
				case HandOptionParameters.IsRegOnStraddle:
					return IsOn(hand, Positions.Straddle, x => x.IsReg) == (value != 0);
				case HandOptionParameters.HasStraddle:
					return hand.HasStraddle == (value != 0);
				case HandOptionParameters.HasNoStraddle:
					return !hand.HasStraddle == (value != 0);
				case HandOptionParameters.SomebodyPostedBlindsOutOfQueue:
					return hand.SomebodyPostedBbOutOfQueue == (value != 0);
				case HandOptionParameters.PlayersPosition:
					return (player.Position & (Positions)(int)value) != 0;
				case HandOptionParameters.BBHiddenRight:
				case HandOptionParameters.MaxBb:
					return hand.IsTourney || hand.BBAmount <= value;
				case HandOptionParameters.BuyInHiddenRight:
				case HandOptionParameters.MaxBuyIn:
					return !hand.IsTourney || hand.TournamentInfo.BuyIn <= value;
				default:
					throw new NotSupportedException($"Hand option {option} is not checked on hands");
			}
		}

		private static bool IsOn(Hand hand, Positions positions, Func<PlayerInHand, bool> predicate)
		{
			return hand.Players.Any(x => (x.Position & positions) != 0 && predicate(x));
		}
	}
}
