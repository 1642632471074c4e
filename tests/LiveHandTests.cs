/*
 * Tests two paths from live input to a finished hand. LiveActionsToHandConverter turns the
 * scripted LiveHands into a processed hand with positions, winnings and all-in EV. HandLiveBuilder
 * starts from an initial state and per-seat bets, then takes seat-state changes, street changes
 * and shown cards; PokerStarsLiveHhConverter writes the resulting HandStateLive as text. In the
 * builder, BetAmount is a seat's total bet on the current street, and the written actions follow
 * from how it changes between updates.
 */
using System;
using System.Linq;
using JalriVo;
using ZenreVex.Live;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;
using Xunit;
using static CalsaLia.Tests.LiveHands;

namespace CalsaLia.Tests
{
    public class LiveHandTests
    {
        [Fact]
        public void LiveActionsBecomeAProcessedHand()
        {
            var hand = new LiveActionsToHandConverter().Convert(AllInPreflop());

            var hero = hand.GetPlayer(3);
            var villain = hand.GetPlayer(4);
            // With four players, seat 1 on the button gives seat 3 the BB and seat 4 the CO, so D
            // in seat 4 is the first raiser from CO.
            Assert.Equal(Positions.BTN, hand.GetPlayer(1).Position);
            Assert.Equal(Positions.BB, hero.Position);
            Assert.Equal(Positions.CO, villain.Position);
            // The hero loses the full 50-chip stack; the villain nets 50.5, which is the hero's 50
            // plus B's 0.5 small blind.
            Assert.Equal(-50, hero.AmountWonInHand, 6);
            Assert.Equal(50.5, villain.AmountWonInHand, 6);
            Assert.Equal("KhKd", villain.PocketCards.AbbreviationAhJs);
            Assert.Equal(Positions.CO, hand.PositionOfFirstRaiser);
            // Aces against kings all in preflop: about 82% of a 100.5 pot.
            Assert.InRange(hero.AllInEvDiff, 80, 84);
            // The all-in EV differences of the two players cancel out.
            Assert.Equal(0, hero.AllInEvDiff + villain.AllInEvDiff, 6);
        }

        [Fact]
        public void LiveConverterRefusesInvalidHands()
        {
            // A null input throws ArgumentNullException, while an invalid hand throws
            // InvalidOperationException; here the raise has no RaiseAmountDifference.
            Assert.Throws<ArgumentNullException>(() => new LiveActionsToHandConverter().Convert(null));
            Assert.Throws<InvalidOperationException>(() => new LiveActionsToHandConverter().Convert(Make("AhAd", Act(4, ActionType.Raise, 3))));
        }

        [Fact]
        public void PokerStarsTextFromTheLiveHandState()
        {
            // Three-handed, with seats numbered from 0 and blinds of 0.5/1; DealerSeatNmb agrees
            // with the IsDealer seat.
            var init = new InitialHandStateLive { GameNumber = 7, StartDate = new DateTime(2024, 1, 2), TableName = "T", TableSize = 3, SBAmount = 0.5, BBAmount = 1, DealerSeatNmb = 0 };
            init.Seats.Add(new InitialSeatStateLive { SeatNmb = 0, Nickname = "A", Stacksize = 100, IsDealer = true });
            init.Seats.Add(new InitialSeatStateLive { SeatNmb = 1, Nickname = "B", Stacksize = 100, PostedSmallBlind = true, InitialBetAmount = 0.5 });
            init.Seats.Add(new InitialSeatStateLive { SeatNmb = 2, Nickname = "C", Stacksize = 100, PostedBigBlind = true, IsHero = true, PocketCards = new PocketCards("AhAd"), InitialBetAmount = 1 });
            var builder = new HandLiveBuilder { HandState = new HandStateLive { InitialState = init } };
            // The starting per-seat bets equal the posted blinds, and the builder compares each
            // update against these values.
            builder.SeatsStates = new[] { new SeatStateLive { SeatNmb = 0 }, new SeatStateLive { SeatNmb = 1, BetAmount = 0.5 }, new SeatStateLive { SeatNmb = 2, BetAmount = 1 } };
            // A goes from 0 to 3 while the big blind is 1, which is written as "raises $2 to $3".
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 0, BetAmount = 3 });
            // B's bet does not change, so the fold is carried only by LastAction.
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 1, BetAmount = 0.5, LastAction = new ActionDataLive { ActionType = ActionTypes.Fold } });
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 2, BetAmount = 3 });
            // The flop is given as the whole board string, which the text splits into "[2c 7d
            // 9s]".
            builder.OnStreetChanged("2c7d9s", true);
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 2, BetAmount = 0 });
            // After the flop C's bet is back at 0 and A's first bet of 4 is written as "bets $4".
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 0, BetAmount = 4 });
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 2, BetAmount = 4 });

            var lines = new PokerStarsLiveHhConverter().Convert(builder.HandState).Split('\n');

            Assert.Equal("PokerStars Hand #7:  Hold'em No Limit ($0.5/$1 USD) - 2024/01/02 00:00:00", lines[0]);
            Assert.Contains("Dealt to C [Ah Ad]", lines);
            Assert.Contains("A: raises $2 to $3", lines);
            Assert.Contains("B: folds", lines);
            Assert.Contains("*** FLOP *** [2c 7d 9s]", lines);
            Assert.Contains("A: bets $4", lines);
            // The pot is 3 (A) + 0.5 (B) + 3 (C) preflop plus 4 + 4 on the flop, which gives 14.5.
            Assert.Contains("Total pot $14.5 | Rake $0", lines);
            // B has SeatNmb 1 and is printed as "Seat 2", so the summary numbers seats from 1.
            Assert.Contains("Seat 2: B folded", lines);
            // Going from the flop straight to a five-card board, skipping the turn, is refused.
            Assert.Throws<InvalidOperationException>(() => builder.OnStreetChanged("2c7d9sThKs"));
        }

        [Fact]
        public void TheTextOfAHandAllInPreflopHasTheShowdownAndTheWinnerCollects()
        {
            var init = new InitialHandStateLive { GameNumber = 8, StartDate = new DateTime(2024, 1, 2), TableName = "T", TableSize = 2, SBAmount = 0.5, BBAmount = 1, DealerSeatNmb = 0 };
            // Heads-up, the dealer A also posts the small blind.
            init.Seats.Add(new InitialSeatStateLive { SeatNmb = 0, Nickname = "A", Stacksize = 100, IsDealer = true, PostedSmallBlind = true, InitialBetAmount = 0.5 });
            init.Seats.Add(new InitialSeatStateLive { SeatNmb = 1, Nickname = "B", Stacksize = 100, PostedBigBlind = true, IsHero = true, PocketCards = new PocketCards("AhAd"), InitialBetAmount = 1 });
            var builder = new HandLiveBuilder { HandState = new HandStateLive { InitialState = init } };
            builder.SeatsStates = new[] { new SeatStateLive { SeatNmb = 0, BetAmount = 0.5 }, new SeatStateLive { SeatNmb = 1, BetAmount = 1 } };
            // Both players put in their whole 100 stacks preflop.
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 0, BetAmount = 100 });
            builder.HandleSeatStateChanged(new SeatStateLive { SeatNmb = 1, BetAmount = 100 });
            // Each street is given the full board so far: flop, then turn, then river.
            foreach (string board in new[] { "2c7d9s", "2c7d9sTh", "2c7d9sThKs" })
                builder.OnStreetChanged(board, true);
            // A shows QhQd after the river, and B's AhAd beats it on this board.
            builder.HandleShownCards(0, new PocketCards("QhQd"));

            var lines = new PokerStarsLiveHhConverter().Convert(builder.HandState).Split('\n');

            Assert.Contains("*** SHOW DOWN ***", lines);
            Assert.Contains("A: shows [Qh Qd]", lines);
            // B collects both stacks, 100 + 100 = 200, with no rake, and A gets no "collected"
            // line.
            Assert.Contains("B collected $200 from pot", lines);
            Assert.DoesNotContain(lines, x => x.StartsWith("A collected"));
        }
    }
}
