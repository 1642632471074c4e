using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer.Helpers;
using Xunit;

namespace CalsaLia.Tests
{
    public class ReplayerTests
    {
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
            Assert.Equal(new[] { 0, 5, 10, 13 }, streetStarts.Select(x => x.StateIndex));
            Assert.Equal(new[] { 0, 6.5, 30.5, 200.5 }, streetStarts.Select(x => x.InitialPot));
            Assert.Equal(new[] { 0, 3, 4, 5 }, streetStarts.Select(x => x.BoardCards?.Count ?? 0));
            Assert.Equal(20.5, streetStarts[3].GetSeatState("Big").Stacksize, 6);

            // Back from the river start to the turn's last call: the bets are out of the pot again.
            var turnCall = states[13 - 1];
            Assert.Equal(105.5, turnCall.GetSeatState("Big").BetAmount, 6);
            Assert.Equal(85, turnCall.GetSeatState("Btn Guy").BetAmount, 6);
            Assert.Equal(0, turnCall.GetSeatState("Big").Stacksize, 6);
            Assert.Equal(ActionTypes.Call, turnCall.GetSeatState("Btn Guy").LastAction);

            // Small faces 2.5 more into 4.5 after the raise.
            Assert.True(states[2].GetSeatState("Small").IsActive);
            Assert.Equal(2.5, states[2].PotOdds.AmountToCall, 6);
            Assert.Equal(4.5, states[2].PotOdds.Pot, 6);

            var final = states.Last();
            Assert.True(final.IsFinalState);
            Assert.Equal(199.5, final.GetSeatState("Big").WonAmount, 6);
            Assert.Equal(220, final.GetSeatState("Big").Stacksize, 6);
            Assert.Equal(new[] { "9c", "9d" }, final.GetSeatState("Big").ShownCards.Select(x => x.Abbreviation));
            Assert.Null(states[0].GetSeatState("Big").ShownCards);
            Assert.NotNull(states[0].GetSeatState("Btn Guy").ShownCards);
        }
    }
}
