using System;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// An action of a live hand. Seats are numbered from 0. Amount follows the hand history: the
    /// total raised to for a raise, the chips put in for a bet or call, 0 for a check or fold.
    /// </summary>
    public class ActionDataLive
    {
        public int SeatNmb;
        public ActionTypes ActionType;
        public double Amount;

        /// <summary>
        /// The seat is found by the action's nickname among the initial seats.
        /// </summary>
        public static ActionDataLive FromActionInHand(ActionInHand action, InitialHandStateLive initialHandState)
        {
            var seat = initialHandState.Seats.FirstOrDefault(x => x.Nickname == action.Nickname)
                       ?? throw new InvalidOperationException($"Player {action.Nickname} has no seat in the live hand");

            return new ActionDataLive
            {
                SeatNmb = seat.SeatNmb,
                ActionType = action.Type,
                Amount = action.Amount,
            };
        }

        /// <summary>
        /// nicknames holds the players' nicknames by seat number.
        /// </summary>
        public ActionInHand ToActionInHand(string[] nicknames, Streets street)
        {
            return new ActionInHand
            {
                Type = ActionType,
                Amount = Amount,
                Nickname = nicknames[SeatNmb],
                Street = street,
            };
        }
    }
}
