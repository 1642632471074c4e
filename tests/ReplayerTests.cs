/*
 * Tests the hand replayer over parsed hand histories: the pot shown while stepping, the amount won
 * in the hand list, going back a street, and the full list of states a hand produces.
 * Hand.FromHandHistory parses the text. Then either ReplayerHandViewModel steps through it for a
 * hero, or ReplayerHandStatesBuilder.Build returns every state, which the last test checks by
 * index. Flopped is also fed to statistics building in other tests.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;
using ZenreVex.Replayer.Helpers;
using Xunit;

namespace CalsaLia.Tests
{
    public class ReplayerTests
    {
        /// <summary>
        /// Ann raises to $0.30, Cid calls; on the flop Ann bets and Cid folds.
        /// </summary>
        internal const string Flopped = @"PokerStars Hand #3001:  Hold'em No Limit ($0.05/$0.10 USD) - 2020/05/01 12:30:45
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Ann ($10 in chips)
Seat 2: Bob ($10 in chips)
Seat 3: Cid ($10 in chips)
Bob: posts small blind $0.05
Cid: posts big blind $0.10
*** HOLE CARDS ***
Ann: raises $0.20 to $0.30
Bob: folds
Cid: calls $0.20
*** FLOP *** [2c 7d 9h]
Cid: checks
Ann: bets $0.40
Cid: folds
Uncalled bet ($0.40) returned to Ann
Ann collected $0.65 from pot
*** SUMMARY ***
Total pot $0.65 | Rake $0
Board [2c 7d 9h]
Seat 1: Ann (button) collected ($0.65)
Seat 2: Bob (small blind) folded before Flop
Seat 3: Cid (big blind) folded on the Flop";

        /// <summary>
        /// The replayer's view model loads the table image, which under Mono needs these types.
        /// </summary>
        public ReplayerTests()
        {
            WpfTypesUnderMono.Install();
        }

        [Fact]
        public void ThePotShowsCents()
        {
            var replayer = new ReplayerHandViewModel(Hand.FromHandHistory(Flopped), "Ann", false);

            replayer.OnNextAction();

            // The starting state already holds the blinds (0.15), so one step adds Ann's raise to
            // 0.30: 0.15 - 0.05 + 0.30 = 0.45.
            Assert.Equal(0.45, replayer.Pot);
        }

        [Fact]
        public void TheHandListShowsWhatTheHeroLostInBlinds()
        {
            // Bob posts the 0.05 small blind and folds, so he loses just that; the comparison uses
            // 6 decimal places.
            Assert.Equal(-0.05, ReplayerHandListItemHelper.Convert(Hand.FromHandHistory(Flopped), "Bob").HeroAmountWon, 6);
        }

        [Fact]
        public void AStepBackToPreflopLeavesTheFlopForTheWindowToTakeOff()
        {
            var replayer = new ReplayerHandViewModel(Hand.FromHandHistory(Flopped), "Ann", false);
            var left = new List<Streets>();
            // Collects each street whose cards the window is asked to animate back.
            replayer.StreetCardsBackAnimated += left.Add;
            replayer.OnSwitchStreet(Streets.Flop);

            replayer.OnPreviousAction();

            // Exactly one street, the flop, is handed back, and the view returns to preflop with
            // no board.
            Assert.Equal(Streets.Flop, Assert.Single(left));
            Assert.Equal(Streets.Preflop, replayer.CurrentStreet);
            Assert.Null(replayer.CurrentHandState.BoardCards);
        }

        [Fact]
        public void AHandIsSteppedThroughStreetByStreetWithThePotAtEachStep()
        {
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            var states = ReplayerHandStatesBuilder.Build(hand, true, false);

            // Blinds, 4 preflop actions, flop, 4 actions, turn, 2 actions, river (uncalled 20.5
            // back to Big), the pot given.
            Assert.Equal(new[] { 1.5, 1.5, 4.5, 4.5, 6.5, 6.5, 6.5, 10.5, 22.5, 30.5, 30.5, 136, 221, 200.5, 0 }, states.Select(x => x.Pot));

            // Forward street by street, as the replayer jumps: each street's first state.
            var streetStarts = new[] { Streets.Preflop, Streets.Flop, Streets.Turn, Streets.River }.Select(s => states.First(x => x.Street == s)).ToList();
            // Index 13 is the river start: the 15 pot values put the flop at 5, the turn at 10 and
            // the river at 13.
            Assert.Equal(new[] { 0, 5, 10, 13 }, streetStarts.Select(x => x.StateIndex));
            Assert.Equal(new[] { 0, 6.5, 30.5, 200.5 }, streetStarts.Select(x => x.InitialPot));
            Assert.Equal(new[] { 0, 3, 4, 5 }, streetStarts.Select(x => x.BoardCards?.Count ?? 0));
            // At the river start, the 20.5 that Big put in beyond Btn Guy's call is back in his
            // stack.
            Assert.Equal(20.5, streetStarts[3].GetSeatState("Big").Stacksize, 6);

            // Back from the river start to the turn's last call: the bets are out of the pot again.
            var turnCall = states[13 - 1];
            // At the turn call the pot is 30.5 + 105.5 + 85 = 221. The 20.5 gap between the two
            // bets is the uncalled amount, which gives the river's 200.5.
            Assert.Equal(105.5, turnCall.GetSeatState("Big").BetAmount, 6);
            Assert.Equal(85, turnCall.GetSeatState("Btn Guy").BetAmount, 6);
            Assert.Equal(0, turnCall.GetSeatState("Big").Stacksize, 6);
            Assert.Equal(ActionTypes.Call, turnCall.GetSeatState("Btn Guy").LastAction);

            // Small faces 2.5 more into 4.5 after the raise.
            Assert.True(states[2].GetSeatState("Small").IsActive);
            // The raise makes the pot 4.5, and Small still owes 2.5.
            Assert.Equal(2.5, states[2].PotOdds.AmountToCall, 6);
            Assert.Equal(4.5, states[2].PotOdds.Pot, 6);

            var final = states.Last();
            Assert.True(final.IsFinalState);
            Assert.Equal(199.5, final.GetSeatState("Big").WonAmount, 6);
            // The final stack is the 20.5 left plus the 199.5 won.
            Assert.Equal(220, final.GetSeatState("Big").Stacksize, 6);
            Assert.Equal(new[] { "9c", "9d" }, final.GetSeatState("Big").ShownCards.Select(x => x.Abbreviation));
            Assert.Null(states[0].GetSeatState("Big").ShownCards);
            // Btn Guy's cards are known from the first state, while Big's show only in the final
            // state.
            Assert.NotNull(states[0].GetSeatState("Btn Guy").ShownCards);
        }
    }
}
