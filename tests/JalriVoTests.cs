/*
 * Tests for the live-action model and the code that consumes it. A helper builds a fresh
 * six-handed start: seat 1 is the dealer, seat 2 posts the small blind, seat 3 posts the big
 * blind, and every stack is 10. Hands built on that start are verified and written as PokerStars
 * text, or fed to LiveDynamicHandState to check the order of action. The remaining tests clone
 * single actions and check that invalid actions, deals and hands throw InvalidOperationException
 * on Verify or Convert.
 */
using System;
using JalriVo;
using JalriVo.HandHistoryConverter;
using JalriVo.LiveActions;
using Xunit;

namespace CalsaLia.Tests
{
    public class JalriVoTests
    {
        /// <summary>
        /// Builds a new object on every call, because tests change seats on the returned start;
        /// index i in Seats holds SeatNmb i + 1, so Seats[2] is Cid in seat 3.
        /// </summary>
        static StartHandLive SixMaxStart()
        {
            var start = new StartHandLive
            {
                GameNumber = 123,
                Date = new DateTime(2026, 1, 2, 3, 4, 5),
                TableName = "Alpha",
                TableSize = 6,
                Currency = Currency.USD,
                SBAmount = 0.05,
                BBAmount = 0.1,
            };
            string[] names = { "Ann", "Bob", "Cid", "Dan", "Eve", "Fay" };
            for (int i = 0; i < names.Length; i++)
                start.Seats.Add(new SeatLive { SeatNmb = i + 1, Nickname = names[i], Stacksize = 10 });
            start.Seats[0].IsDealer = true;
            start.Seats[1].PostedSmallBlind = true;
            start.Seats[2].PostedBigBlind = true;
            return start;
        }

        /// <summary>
        /// Amount and RaiseAmountDifference stay null unless passed, which
        /// VerifyRejectsInvalidActions uses to build incomplete actions; IsAllin is always set to
        /// false.
        /// </summary>
        static ActionLive Act(int seat, ActionType type, double? amount = null, double? raiseBy = null)
        {
            return new ActionLive { SeatNmb = seat, Type = type, IsAllin = false, Amount = amount, RaiseAmountDifference = raiseBy };
        }

        [Fact]
        public void PokerStarsConverterWritesHandFromLiveActions()
        {
            var start = SixMaxStart();
            start.Seats[2].IsHero = true;
            start.Seats[2].PocketCards = "AhKd";
            var hand = new LiveHandActions { StartHandLive = start };
            // Seat 4 is Dan, the first to act preflop after Cid's big blind; the amount 0.3 and
            // difference 0.2 come out as "raises $0.2 to $0.3".
            hand.Actions.Add(Act(4, ActionType.Raise, 0.3, 0.2));
            hand.Actions.Add(Act(5, ActionType.Fold));
            hand.Actions.Add(Act(3, ActionType.Call, 0.2));
            // The flop deal sits in the action list between the preflop and flop actions, so the
            // converter learns the street from the list order.
            hand.Actions.Add(new DealLive { Street = Street.Flop, Board = "2c3d4h" });
            hand.Actions.Add(Act(3, ActionType.Check));
            hand.Actions.Add(Act(4, ActionType.Bet, 0.4));
            hand.Actions.Add(Act(3, ActionType.Fold));
            var summary = new SummaryLive { FinalPot = 0.75 };
            // ReturnedBet 0.4 produces the "Uncalled bet ($0.4) returned to Dan" line, and PotWon
            // produces the "collected" lines.
            summary.SummaryPlayerInfos.Add(new SummaryPlayerInfoLive { SeatNmb = 4, PotWon = 0.75, ReturnedBet = 0.4 });
            hand.Actions.Add(summary);
            hand.Verify();

            // The text is split on '\n', so each Assert.Contains below compares a whole line
            // exactly.
            var lines = new PokerStarsLiveHhConverter().Convert(hand).ToString().Split('\n');

            // The header has two spaces after the colon, shows the blinds without trailing zeros
            // ($0.1, not $0.10), and prints the date as yyyy/MM/dd HH:mm:ss.
            Assert.Equal("PokerStars Hand #123:  Hold'em No Limit ($0.05/$0.1 USD) - 2026/01/02 03:04:05", lines[0]);
            Assert.Contains("Bob: posts small blind $0.05", lines);
            Assert.Contains("Cid: posts big blind $0.1", lines);
            Assert.Contains("Dealt to Cid [Ah Kd]", lines);
            Assert.Contains("Dan: raises $0.2 to $0.3", lines);
            Assert.Contains("Eve: folds", lines);
            Assert.Contains("Cid: calls $0.2", lines);
            Assert.Contains("*** FLOP *** [2c 3d 4h]", lines);
            Assert.Contains("Cid: checks", lines);
            Assert.Contains("Dan: bets $0.4", lines);
            Assert.Contains("Uncalled bet ($0.4) returned to Dan", lines);
            Assert.Contains("Dan collected $0.75 from pot", lines);
            Assert.Contains("Total pot $0.75 | Rake $0", lines);
            Assert.Contains("Board [2c 3d 4h]", lines);
            // Summary lines print SeatNmb plus one: Cid (SeatNmb 3) shows as "Seat 4" and Dan
            // (SeatNmb 4) as "Seat 5".
            Assert.Contains("Seat 4: Cid folded", lines);
            Assert.Contains("Seat 5: Dan collected ($0.75)", lines);
        }

        [Fact]
        public void PokerStarsConverterRefusesHandsItCannotWrite()
        {
            var converter = new PokerStarsLiveHhConverter();

            var noBlinds = SixMaxStart();
            // Clears both blind flags on every seat; a start with no posted blinds cannot be
            // converted.
            noBlinds.Seats.ForEach(x => x.PostedSmallBlind = x.PostedBigBlind = false);
            Assert.Throws<InvalidOperationException>(() => converter.Convert(new LiveHandActions { StartHandLive = noBlinds }));

            var heroWithoutCards = SixMaxStart();
            heroWithoutCards.Seats[0].IsHero = true;
            // A hero seat without PocketCards is refused, and the message names the pocket cards.
            var e = Assert.Throws<InvalidOperationException>(() => converter.Convert(new LiveHandActions { StartHandLive = heroWithoutCards }));
            Assert.Contains("pocket cards", e.Message);

            // A hand with no StartHandLive at all throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => converter.Convert(new LiveHandActions()));
        }

        [Fact]
        public void NextPlayersToActFollowTheOrderOfTheStreet()
        {
            var state = new LiveDynamicHandState(SixMaxStart());

            // Preflop, the order starts left of the big blind and ends with the blinds: Dan, Eve,
            // Fay, Ann, Bob, then Cid.
            Assert.Equal(new[] { "Dan", "Eve", "Fay", "Ann", "Bob", "Cid" }, state.NextPlayersToAct());

            // The arguments are nickname, action type, amount and seat number.
            state.HandlePlayersActionChanged("Dan", ActionType.Raise, 0.3, 4);
            state.HandlePlayersActionChanged("Eve", ActionType.Fold, 0, 5);
            // Eve's fold removes her from the order, and Dan's raise moves him to the end because
            // everyone else must answer it.
            Assert.Equal(new[] { "Fay", "Ann", "Bob", "Cid", "Dan" }, state.NextPlayersToAct());
            // A stored Raise of 0.3 compared with a Call of 0.3 counts as changed, while the same
            // Raise of 0.3 does not.
            Assert.True(state.IsLastActionChanged("Dan", ActionType.Call, 0.3));
            Assert.False(state.IsLastActionChanged("Dan", ActionType.Raise, 0.3));

            state.HandleStreetChanged(Street.Flop);
            // After the flop the order starts from the small blind, Bob, and still skips the
            // folded Eve.
            Assert.Equal(new[] { "Bob", "Cid", "Dan", "Fay", "Ann" }, state.NextPlayersToAct());
            Assert.True(state.IsPlayerFolded("Eve"));
            // A nickname not at the table throws instead of being ignored.
            Assert.Throws<InvalidOperationException>(() => state.HandlePlayersActionChanged("Nobody", ActionType.Check, 0, 9));
        }

        [Fact]
        public void NextPlayersToActPreflopEndsWithTheStraddle()
        {
            var start = SixMaxStart();
            // Dan in seat 4 straddles, so preflop action starts one seat later with Eve and Dan
            // acts last.
            start.Seats[3].PostedStraddle = true;

            Assert.Equal(new[] { "Eve", "Fay", "Ann", "Bob", "Cid", "Dan" }, new LiveDynamicHandState(start).NextPlayersToAct());
        }

        [Fact]
        public void LiveActionsCloneAndVerify()
        {
            var raise = Act(2, ActionType.Raise, 0.3, 0.2);
            // The clone keeps RaiseAmountDifference and still passes Verify.
            var clone = (ActionLive)raise.Clone();
            clone.Verify();
            Assert.Equal(0.2, clone.RaiseAmountDifference);

            var deal = new DealLive { Street = Street.Turn, Board = "2c3d4h5s", GameNumber = 77 };
            var dealClone = (DealLive)deal.Clone();
            dealClone.Verify();
            Assert.Equal(77, dealClone.GameNumber);
            // StreetCards is the card the turn adds: board "2c3d4h5s" gives "5s"; the clone also
            // keeps GameNumber.
            Assert.Equal("5s", dealClone.StreetCards);
            Assert.IsType<HandEndLive>(new HandEndLive().Clone());
        }

        [Fact]
        public void VerifyRejectsInvalidActions()
        {
            // Seat number 0 is rejected.
            Assert.Throws<InvalidOperationException>(() => Act(0, ActionType.Check).Verify());
            // An ActionLive with no Type fails even though IsAllin is set.
            Assert.Throws<InvalidOperationException>(() => new ActionLive { SeatNmb = 1, IsAllin = false }.Verify());
            // Like Type, an IsAllin that is left unset fails verification.
            Assert.Throws<InvalidOperationException>(() => new ActionLive { SeatNmb = 1, Type = ActionType.Check }.Verify());
            // A Call needs an Amount, and a negative Amount fails even on a Fold.
            Assert.Throws<InvalidOperationException>(() => Act(1, ActionType.Call).Verify());
            Assert.Throws<InvalidOperationException>(() => Act(1, ActionType.Fold, -1).Verify());
            // A Raise needs RaiseAmountDifference as well as Amount.
            Assert.Throws<InvalidOperationException>(() => Act(1, ActionType.Raise, 0.3).Verify());
            // A Fold with no amount is valid.
            Act(1, ActionType.Fold).Verify();

            // A deal cannot be on the preflop street, and the board must match its street: a flop
            // with two cards or a river with four cards fails.
            Assert.Throws<InvalidOperationException>(() => new DealLive { Street = Street.Preflop, Board = "2c" }.Verify());
            Assert.Throws<InvalidOperationException>(() => new DealLive { Street = Street.Flop, Board = "2c3d" }.Verify());
            Assert.Throws<InvalidOperationException>(() => new DealLive { Street = Street.River, Board = "2c3d4h5s" }.Verify());

            var hand = new LiveHandActions { StartHandLive = SixMaxStart() };
            hand.Actions.Add(new HandEndLive());
            // Any action after HandEndLive makes the whole hand fail verification.
            hand.Actions.Add(Act(1, ActionType.Raise, 0.3));
            Assert.Throws<InvalidOperationException>(() => hand.Verify());
        }
    }
}
