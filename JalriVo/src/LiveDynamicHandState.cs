/*
 * Follows a live hand from its StartHandLive: the current street, each seat's last action and bet
 * on that street keyed by nickname, the set of folded players, and the last seat that acted.
 * Callers compare a new observation against it with IsStreetChanged and IsLastActionChanged, then
 * record it with HandleStreetChanged or HandlePlayersActionChanged. NextPlayersToAct derives the
 * acting order from that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriVo.Common;

namespace JalriVo
{
	public partial class LiveDynamicHandState
	{
		readonly StartHandLive initialState;

		public LiveDynamicHandState(StartHandLive initialState)
		{
			this.initialState = initialState;
			Street = Street.Preflop;
			FoldedPlayers = new HashSet<string>();
			// ToDictionary throws ArgumentException if two seats share a nickname.
			SeatStates = initialState.Seats.ToDictionary(x => x.Nickname, x => new LiveDynamicSeatState { SeatNmb = x.SeatNmb, Nickname = x.Nickname });
		}

		/// <summary>
		/// Seat states by nickname
		/// </summary>
		public Dictionary<string, LiveDynamicSeatState> SeatStates;

		/// <summary>
		/// Начальное состояние раздачи
		/// </summary>
		public StartHandLive InitialState
		{
			get
			{
				return initialState;
			}
		}

		public Street Street;

		public int? LastActedSeatNmbOnStreet;

		public bool HasAnyAction
		{
			get
			{
				// True once play has left preflop or any seat has acted on preflop.
				return Street != Street.Preflop || SeatStates.Values.Any(x => x.LastActionOnStreet.HasValue);
			}
		}

		/// <summary>
		/// Сброшенные игроки
		/// </summary>
		public HashSet<string> FoldedPlayers;

		/// <summary>
		/// Проверка, на новую улицу перешла игра или нет
		/// </summary>
		public bool IsStreetChanged(Street currentStreet)
		{
			return Street != currentStreet;
		}

		/// <summary>
		/// Проверка, изменился ли последний действия игрока по сравнению с предыдущими действиями
		/// </summary>
		public bool IsLastActionChanged(string nickname, ActionType currentAction, double betAmount)
		{
			LiveDynamicSeatState lastStreetPlayerState;
			if (!SeatStates.TryGetValue(nickname, out lastStreetPlayerState))
			{
				// An unknown nickname always counts as a change.
				return true;
			}
			// Unchanged only when the action matches and the bet is within 0.0001 of the stored
			// one.
			if (currentAction != lastStreetPlayerState.LastActionOnStreet ||
				!DoubleExtensions.IsAlmostEqual(betAmount, lastStreetPlayerState.BetAmount, 0.0001))
				return true;
			else
				return false;
		}

		public bool IsPlayerFolded(string nickname)
		{
			return FoldedPlayers.Contains(nickname);
		}

		public int GetSeatNmb(string nickname)
		{
			// Reads the initial seats, not SeatStates, so a seat number rewritten by
			// HandlePlayersActionChanged is not seen here.
			var info = InitialState.Seats.FirstOrDefault(x => x.Nickname == nickname);
			if (info == null)
				throw new InvalidOperationException($"Player with nickname \"{nickname}\" not found.");
			return info.SeatNmb;
		}

		public IEnumerable<string> NextPlayersToAct()
		{
			// Folded players are left out after the order is set, so they are never returned as
			// next to act, and one who has just folded still marks where the order goes on.
			return NextPlayersToAct(LastActedSeatNmbOnStreet, SeatStates.Values.ToList(), Street,
				InitialState.GetDealerSeatNmb(), InitialState.GetBigBlindSeatNmb(), InitialState.TableSize,
				InitialState.HasStraddle, InitialState.HasStraddle ? InitialState.GetStraddlePoster().SeatNmb : 0).Where(a => !IsPlayerFolded(a));
		}
		
		public static IEnumerable<string> NextPlayersToAct(int? lastActedSeatNmb, List<LiveDynamicSeatState> seatStates, Street street,
			int dealerSeatNmb, int bbSeatNmb, int tableSize, bool hasStraddle, int straddleSeatNmb)
		{
			// Preflop order is anchored on the straddle seat, or the big blind if there is no
			// straddle; later streets are anchored on the dealer. The passed list is sorted in
			// place, and the instance overload hands in a fresh copy so SeatStates is left
			// untouched.
			seatStates.Sort(new DynamicSeatSorterByDistance(street == Street.Preflop ? (hasStraddle ? straddleSeatNmb : bbSeatNmb) : dealerSeatNmb, tableSize));
			// The start given to RoundEnumerateNext is the sorted index of the last seat to act,
			// or -1 when no one has acted on this street.
			var nextActionSeat = seatStates.RoundEnumerateNext(lastActedSeatNmb.HasValue ? seatStates.IndexOf(x => x.SeatNmb == lastActedSeatNmb.Value) : - 1);
			foreach(var state in nextActionSeat)
				yield return state.Nickname;
		}

		public void HandlePlayersFold(string nickname)
		{
			FoldedPlayers.Add(nickname);
		}

		public void HandleStreetChanged(Street newStreet)
		{
			Street = newStreet;
			// Bets and actions are per street, so they are cleared for the next round of
			// comparisons; FoldedPlayers is kept, so folds carry over to later streets.
			foreach (var seatStat in SeatStates.Values)
			{
				seatStat.BetAmount = 0;
				seatStat.LastActionOnStreet = null;
			}
			// With no last actor, the next order starts again from the anchor.
			LastActedSeatNmbOnStreet = null;
		}

		public void HandlePlayersActionChanged(string nickname, ActionType action, double betAmount, int seatNmb)
		{
			LiveDynamicSeatState state;
			if (SeatStates.TryGetValue(nickname, out state))
			{
				state.LastActionOnStreet = action;
				state.BetAmount = betAmount;
				state.Nickname = nickname;
			}
			else
			{
				// The message shows the seat number, even though the lookup was by nickname.
				throw new InvalidOperationException($"LiveDynamicSeatState #{seatNmb} not found in LiveDynamicHandState");
			}
			// The stored seat number is overwritten by the one that came with the action.
			state.SeatNmb = seatNmb;
			this.LastActedSeatNmbOnStreet = seatNmb;
			if (action == ActionType.Fold)
				HandlePlayersFold(nickname);
		}

		public void UpdateHero(int herosSeatNmb, string herosCards)
		{
			// Changes the player object in the initial state, so the hero flag and cards are
			// visible through InitialState.
			var player = InitialState.GetPlayer(herosSeatNmb);
			player.IsHero = true;
			player.PocketCards = herosCards;
		}
	}
}
