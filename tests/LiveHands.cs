using System;
using JalriVo;
using JalriVo.LiveActions;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Live hands built for the tests: a four-handed NL hand, seat 1 on the button.
    /// </summary>
    static class LiveHands
    {
        public static LiveHandActions Make(string heroCards, params ILiveAction[] actions)
        {
            var start = new StartHandLive { GameNumber = 42, Date = new DateTime(2024, 3, 5, 10, 0, 0), TableName = "T", TableSize = 6, Currency = Currency.USD, SBAmount = 0.5, BBAmount = 1 };
            start.Seats.Add(new SeatLive { SeatNmb = 1, Nickname = "A", Stacksize = 100, IsDealer = true });
            start.Seats.Add(new SeatLive { SeatNmb = 2, Nickname = "B", Stacksize = 100, PostedSmallBlind = true });
            start.Seats.Add(new SeatLive { SeatNmb = 3, Nickname = "C", Stacksize = 50, PostedBigBlind = true, IsHero = true, PocketCards = heroCards });
            start.Seats.Add(new SeatLive { SeatNmb = 4, Nickname = "D", Stacksize = 100 });
            var hand = new LiveHandActions { StartHandLive = start };
            hand.Actions.AddRange(actions);
            return hand;
        }

        public static ActionLive Act(int seat, ActionType type, double? amount = null, double? raiseBy = null)
        {
            return new ActionLive { SeatNmb = seat, Type = type, Amount = amount, IsAllin = false, RaiseAmountDifference = raiseBy };
        }

        /// <summary>
        /// D raises to 3, A and B fold, C (hero, AhAd, 50 deep) shoves, D calls with KhKd; the
        /// board runs out 2c7d9s Th Ks.
        /// </summary>
        public static LiveHandActions AllInPreflop()
        {
            return Make("AhAd",
                Act(4, ActionType.Raise, 3, 2), Act(1, ActionType.Fold), Act(2, ActionType.Fold), Act(3, ActionType.Raise, 50, 47), Act(4, ActionType.Call, 47),
                new ShowedCardsLive { SeatNmb = 4, PoketCards = "KhKd" },
                new DealLive { Street = Street.Flop, Board = "2c7d9s" }, new DealLive { Street = Street.Turn, Board = "2c7d9sTh" }, new DealLive { Street = Street.River, Board = "2c7d9sThKs" });
        }
    }
}
