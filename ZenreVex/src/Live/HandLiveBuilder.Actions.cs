using System.Linq;
using Common;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public partial class HandLiveBuilder
    {
        private const double BetPrecision = 0.0001;

        /// <summary>
        /// The action that turned the local seat state into the new one: a fold when the table
        /// shows one, a check when the bet did not grow, a call when it grew up to at most the
        /// highest bet of the other seats, a bet when nobody had bet, otherwise a raise to the new
        /// amount.
        /// </summary>
        protected ActionDataLive ActionFromSeatStates(SeatStateLive newState, SeatStateLive localState)
        {
            var action = new ActionDataLive { SeatNmb = newState.SeatNmb };

            double added = newState.BetAmount - localState.BetAmount;
            double highestBet = SeatsStates.NotNull()
                .Where(x => x.SeatNmb != newState.SeatNmb)
                .Select(x => x.BetAmount)
                .DefaultIfEmpty(0)
                .Max();

            if (newState.LastAction?.ActionType == ActionTypes.Fold)
            {
                action.ActionType = ActionTypes.Fold;
            }
            else if (added <= BetPrecision)
            {
                action.ActionType = ActionTypes.Check;
            }
            else if (newState.BetAmount <= highestBet + BetPrecision)
            {
                // A call for less than the highest bet is an all-in call.
                action.ActionType = ActionTypes.Call;
                action.Amount = added;
            }
            else if (highestBet <= BetPrecision)
            {
                action.ActionType = ActionTypes.Bet;
                action.Amount = added;
            }
            else
            {
                action.ActionType = ActionTypes.Raise;
                action.Amount = newState.BetAmount;
            }

            return action;
        }
    }
}
