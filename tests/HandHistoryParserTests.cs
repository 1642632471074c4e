/*
 * Checks that a PokerStars cash hand history is read by the full parser into a Hand with room,
 * number, date, blinds, hole cards, positions and per-player results, and by the light parser into
 * per-player VPIP and PFR flags. Text from another room is refused by both, with an exception from
 * the full parse and null from the light one.
 */
using System;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class HandHistoryParserTests
    {
    /// <summary>
    /// A four-handed hand in which the big blind calls the button's raise, check-raises the flop,
    /// moves all-in on the turn and wins with a set. HandsTests and HudTests parse this same text,
    /// so their expected pots and actions trace back to it.
    /// </summary>
    internal const string Cash = @"PokerStars Hand #2001:  Hold'em No Limit ($0.5/$1 USD) - 2020/05/01 12:30:45
Table 'Alpha II' 6-max Seat #1 is the button
Seat 1: Btn Guy ($100 in chips)
Seat 2: Small ($80 in chips)
Seat 3: Big ($120.5 in chips)
Seat 4: Utg ($50 in chips)
Small: posts small blind $0.5
Big: posts big blind $1
*** HOLE CARDS ***
Dealt to Btn Guy [Ah Kd]
Utg: folds
Btn Guy: raises $2 to $3
Small: folds
Big: calls $2
*** FLOP *** [2c 7d 9h]
Big: checks
Btn Guy: bets $4
Big: raises $8 to $12
Btn Guy: calls $8
*** TURN *** [2c 7d 9h] [Ks]
Big: bets $105.5 and is all-in
Btn Guy: calls $85 and is all-in
Uncalled bet ($20.5) returned to Big
*** RIVER *** [2c 7d 9h Ks] [3s]
*** SHOW DOWN ***
Big: shows [9c 9d] (three of a kind, Nines)
Btn Guy: shows [Ah Kd] (a pair of Kings)
Big collected $199.5 from pot
*** SUMMARY ***
Total pot $200.5 | Rake $1
Board [2c 7d 9h Ks 3s]
Seat 1: Btn Guy (button) showed [Ah Kd] and lost with a pair of Kings
Seat 2: Small (small blind) folded before Flop
Seat 3: Big (big blind) showed [9c 9d] and won ($199.5) with three of a kind, Nines
Seat 4: Utg folded before Flop (didn't bet)";

        /// <summary>
        /// Single throws if the nickname is missing or seated twice, so a renamed player fails the
        /// test at the lookup.
        /// </summary>
        static PlayerInHand Player(Hand hand, string nickname) => hand.Players.Single(x => x.Nickname == nickname);

        [Fact]
        public void APokerStarsCashHandIsParsedAndProcessed()
        {
            var hand = Hand.FromHandHistory(Cash);

            Assert.Equal(Rooms.PokerStars, hand.Room);
            Assert.Equal(2001, hand.GameNumber);
            Assert.Equal(new DateTime(2020, 5, 1, 12, 30, 45), hand.DatePlayed);
            Assert.Equal(1, hand.BBAmount);
            Assert.Equal("AhKd", Player(hand, "Btn Guy").PocketCards.AbbreviationAhJs);
            Assert.Equal("9c9d", Player(hand, "Big").PocketCards.AbbreviationAhJs);
            Assert.Equal(Positions.BTN, Player(hand, "Btn Guy").Position);
            Assert.Equal(Positions.BB, Player(hand, "Big").Position);
            // Big put in 1 + 2 preflop, 12 on the flop and 105.5 - 20.5 returned = 85 on the turn,
            // 100 in all. He collected 199.5 (the 200.5 pot less 1 rake), so 199.5 - 100 = 99.5.
            // The button's 3 + 12 + 85 is his whole 100 stack.
            Assert.Equal(99.5, Player(hand, "Big").AmountWonInHand, 6);
            Assert.Equal(-100, Player(hand, "Btn Guy").AmountWonInHand, 6);
            Assert.Equal(-0.5, Player(hand, "Small").AmountWonInHand, 6);
            Assert.True(Player(hand, "Big").IsWinner);
            // StreetDatas[1] is the flop, and the raise's Amount is the "to" total of 12, not the
            // 8 added.
            Assert.Equal(12, hand.StreetDatas[1].Actions.Single(x => x.Type == ActionTypes.Raise).Amount);
        }

        [Fact]
        public void TheLightParseTellsWhoEnteredThePot()
        {
            var light = ParseLightHelper.ParseLightOrCatch(Cash);

            Assert.Equal(2001, light.GameNumber);
            Assert.Equal(4, light.PlayersParseData.Count);
            var raiser = light.PlayersParseData.Single(x => x.Nickname == "Btn Guy");
            Assert.True(raiser.DidVpip && raiser.DidPfr);
            var folder = light.PlayersParseData.Single(x => x.Nickname == "Utg");
            // Utg folded preflop, so he had the chance to put money in voluntarily but did not
            // take it.
            Assert.True(folder.HadVpipOpp && !folder.DidVpip);
        }

        [Fact]
        public void OtherRoomsAreNotParsed()
        {
            Assert.Throws<NotSupportedException>(() => Hand.FromHandHistory("Game #1 starts.\n#Game No : 1\nxx"));
            Assert.Null(ParseLightHelper.ParseLightOrCatch("Game #1 starts.\n#Game No : 1\nxx"));
        }
    }
}
