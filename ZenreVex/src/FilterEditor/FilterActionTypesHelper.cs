/*
 * Converts between a poker action type and the filter action that also records whether the player
 * or a villain made it. GetType and GetActionType go opposite ways. A round trip gives back the
 * same type for Fold, Check, Call, Bet and Raise; CallBBV1 comes back as Call. IsPlayersAction
 * reads the side from the enum's order.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
	public static class FilterActionTypesHelper
	{
		/// <summary>
		/// The filter action of the type made by the player or by a villain; a big blind's call is
		/// a call.
		/// </summary>
		public static FilterActionTypes GetType(ActionTypes type, bool isPlayersAction)
		{
			switch (type)
			{
				case ActionTypes.Fold:
					return isPlayersAction ? FilterActionTypes.PlayerFolds : FilterActionTypes.VillainFolds;
				case ActionTypes.Check:
					return isPlayersAction ? FilterActionTypes.PlayerChecks : FilterActionTypes.VillainChecks;
				case ActionTypes.Call:
				case ActionTypes.CallBBV1:
					return isPlayersAction ? FilterActionTypes.PlayerCalls : FilterActionTypes.VillainCalls;
				case ActionTypes.Bet:
					return isPlayersAction ? FilterActionTypes.PlayerBets : FilterActionTypes.VillainBets;
				case ActionTypes.Raise:
					return isPlayersAction ? FilterActionTypes.PlayerRaises : FilterActionTypes.VillainRaises;
				// Action types that have no filter counterpart throw rather than map to a default.
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, "A filter action has no such type");
			}
		}

		public static ActionTypes GetActionType(FilterActionTypes type)
		{
			switch (type)
			{
				case FilterActionTypes.PlayerFolds:
				case FilterActionTypes.VillainFolds:
					return ActionTypes.Fold;
				case FilterActionTypes.PlayerChecks:
				case FilterActionTypes.VillainChecks:
					return ActionTypes.Check;
				case FilterActionTypes.PlayerCalls:
				case FilterActionTypes.VillainCalls:
					return ActionTypes.Call;
				case FilterActionTypes.PlayerBets:
				case FilterActionTypes.VillainBets:
					return ActionTypes.Bet;
				case FilterActionTypes.PlayerRaises:
				case FilterActionTypes.VillainRaises:
					return ActionTypes.Raise;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}
		}

		public static bool IsPlayersAction(FilterActionTypes type)
		{
			// This depends on the five Player values being declared first, with PlayerChecks the
			// last of them. So VillainBets, the sixth value, returns false.
			return type <= FilterActionTypes.PlayerChecks;
		}
	}
}
