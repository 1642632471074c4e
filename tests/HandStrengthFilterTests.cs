/*
 * Builds statistics from two generated three-handed PokerStars hands and checks how a filter's
 * hand-strength cards, preflop range, board groups and bet sizes split each player's opportunities
 * and cases. Hand() writes one history with the flop and the flop bet as parameters, and Hands
 * pairs a 9h7d2c flop with an ace-high one, so board conditions tell the two apart. Each test
 * builds filters, runs them through DatabaseTests.BuildStats and reads the counts back by nickname
 * and filter Id. In these tests a board condition narrows the opportunities, while the player's
 * own cards decide only the cases.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class HandStrengthFilterTests
    {
        /// <summary>
        /// Ann raises on the button with 9c9d, Cid calls from the big blind with 7h2h; Ann bets on
        /// the flop, Cid calls, both check to the showdown on a Ks turn and a 3s river.
        /// </summary>
        internal static string Hand(long gameNumber, string flop, double bet)
        {
            // The pot is the preflop 0.65 (Ann's 0.3, Cid's 0.3, Bob's 0.05 blind) plus both flop
            // bets, for example 0.65 + 2 * 0.3 = 1.25. The invariant culture keeps a decimal point
            // in the amounts whatever the machine's culture.
            string pot = (0.65 + 2 * bet).ToString("0.##", CultureInfo.InvariantCulture);
            string amount = bet.ToString("0.##", CultureInfo.InvariantCulture);
            return $@"PokerStars Hand #{gameNumber}:  Hold'em No Limit ($0.05/$0.1 USD) - 2020/05/01 12:30:45
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Ann ($10 in chips)
Seat 2: Bob ($10 in chips)
Seat 3: Cid ($10 in chips)
Bob: posts small blind $0.05
Cid: posts big blind $0.1
*** HOLE CARDS ***
Ann: raises $0.2 to $0.3
Bob: folds
Cid: calls $0.2
*** FLOP *** [{flop}]
Cid: checks
Ann: bets ${amount}
Cid: calls ${amount}
*** TURN *** [{flop}] [Ks]
Cid: checks
Ann: checks
*** RIVER *** [{flop} Ks] [3s]
Cid: checks
Ann: checks
*** SHOW DOWN ***
Ann: shows [9c 9d] (three of a kind, Nines)
Cid: shows [7h 2h] (a hand)
Ann collected ${pot} from pot
*** SUMMARY ***
Total pot ${pot} | Rake $0
Board [{flop} Ks 3s]
Seat 1: Ann (button) showed [9c 9d] and won (${pot})
Seat 2: Bob (small blind) folded before Flop
Seat 3: Cid (big blind) showed [7h 2h] and lost";
        }

        /// <summary>
        /// On 9h 7d 2c Ann has a set of nines and Cid two pair. On the ace-high Ah 9h 2c Ann still
        /// has a set and Cid only a pair of twos. The flop bet is 0.3 and 0.6 into a 0.65 pot.
        /// </summary>
        static readonly string[] Hands = { Hand(1001, "9h 7d 2c", 0.3), Hand(1002, "Ah 9h 2c", 0.6) };

        static HandStrengthCardOperator Op(HandStrengthOperators op) => new HandStrengthCardOperator { Operator = op };

        /// <summary>
        /// A nested card, so a Not or And placed before it applies to the whole Set-or-TwoPair
        /// test.
        /// </summary>
        static HandStrengthCard SetOrTwoPair() => new HandStrengthCard { Items = { new HandStrengthCardCell { FlopHandValueMask = HandValues.Set }, Op(HandStrengthOperators.Or), new HandStrengthCardCell { FlopHandValueMask = HandValues.TwoPair } } };

        /// <summary>
        /// A single shared cell, which several filters below add as the same instance.
        /// </summary>
        static readonly HandStrengthCardCell AceHighFlop = new HandStrengthCardCell { FlopBoardMask = FlopBoard.HighCardA };

        /// <summary>
        /// The player raises preflop and bets the flop.
        /// </summary>
        static Filter Cbet()
        {
            // Id 3 is the Id the stats are read back with, and each call returns a new filter, so
            // one test's changes do not reach another copy.
            var filter = new Filter { Id = 3, Name = "cbet" };
            filter.Streets.Add(new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Raise, true) } } } });
            filter.Streets.Add(new StreetFilterOptions { Street = Streets.Flop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Bet, true) } } } });
            return filter;
        }

        [Fact]
        public async Task AHandStrengthCountsThePlayersInItsRangeWhoseHandMeetsItsCards()
        {
            // Not an ace-high flop, and a set or two pair; of the pocket pairs only nines.
            int nines = new PocketCards("9c9d").GetPreflopCellNmb();
            var filter = new Filter { Id = 2, Name = "sets" };
            // One flag per cell of the 169-cell preflop grid, indexed by GetPreflopCellNmb, with
            // only the nines cell set.
            filter.HandStregth.PreflopRange = Enumerable.Range(0, 169).Select(x => x == nines).ToArray();
            filter.HandStregth.IsFullPreflopRange = false;
            filter.HandStregth.Card.Items.AddRange(new ProtoObject[] { Op(HandStrengthOperators.Not), AceHighFlop, Op(HandStrengthOperators.And), SetOrTwoPair() });

            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { filter }, Hands);

                // Ann's set and Cid's two pair count on 9h7d2c only; Cid's 72 is out of the range
                // and Bob's cards are unknown.
                Assert.Equal((1, 1), (DatabaseTests.Stat("Ann", 2).Cases, DatabaseTests.Stat("Ann", 2).Opportunities));
                // Hand 1002's ace-high flop removes both players' opportunities there, leaving
                // each with hand 1001 only. Cid's is no case because his 72 is outside the range.
                Assert.Equal((0, 1), (DatabaseTests.Stat("Cid", 2).Cases, DatabaseTests.Stat("Cid", 2).Opportunities));
                Assert.Equal(0, DatabaseTests.Stat("Bob", 2)?.Opportunities ?? 0);
            }
        }

        [Fact]
        public async Task ANotOnAGroupOfCardsCountsItsOpportunitiesAndCases()
        {
            // Calls a raise without a set or two pair on the flop.
            var filter = new Filter { Id = 4, Name = "no set or two pair" };
            filter.Streets.Add(new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Call, true) } } } });
            // The Not covers the whole group, which has no board cell, so it does not narrow the
            // opportunities: both hands where Cid called the raise count.
            filter.HandStregth.Card.Items.AddRange(new ProtoObject[] { Op(HandStrengthOperators.Not), SetOrTwoPair() });

            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { filter }, Hands);

                // Cid's two pair on 9h7d2c is an opportunity, his pair on Ah9h2c the case.
                Assert.Equal((1, 2), (DatabaseTests.Stat("Cid", 4).Cases, DatabaseTests.Stat("Cid", 4).Opportunities));
            }
        }

        [Fact]
        public void AGroupedCardConditionIsRestrictedLikeASingleOne()
        {
            var grouped = new Filter();
            grouped.HandStregth.Card.Items.Add(new HandStrengthCard { Items = { AceHighFlop } });
            var notSetOrTwoPair = new Filter();
            notSetOrTwoPair.HandStregth.Card.Items.AddRange(new ProtoObject[] { Op(HandStrengthOperators.Not), SetOrTwoPair() });

            // A group holding only a board cell depends on the board just as the bare cell does,
            // while Not over flop hand values depends on the hole cards alone.
            Assert.True(grouped.DependsOnBoard());
            Assert.True(notSetOrTwoPair.DependsOnHoleCardsPs());
            Assert.False(notSetOrTwoPair.DependsOnBoard());
        }

        [Fact]
        public async Task AFilterCountsTheSameBesideAnotherOnItsLineWithABoardCondition()
        {
            var aceHighCbet = Cbet();
            aceHighCbet.Id = 1;
            // The board cell makes this copy count hand 1002 only. The second Cbet() built below
            // keeps both hands, and the two run in one build.
            aceHighCbet.HandStregth.Card.Items.Add(AceHighFlop);

            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { aceHighCbet, Cbet() }, Hands);

                Assert.Equal((1, 1), (DatabaseTests.Stat("Ann", 1).Cases, DatabaseTests.Stat("Ann", 1).Opportunities));
                Assert.Equal((2, 2), (DatabaseTests.Stat("Ann", 3).Cases, DatabaseTests.Stat("Ann", 3).Opportunities));
            }
        }

        [Fact]
        public async Task ABoardGroupCountsTheHandsOnItsBoards()
        {
            var aceHigh = new Filter { Id = 21, Name = "ace high" };
            aceHigh.HandStregth.Card.Items.Add(AceHighFlop);
            var groups = new Repository<FilterGroup>();
            groups.AddObject(new FilterGroup { Id = 31, Name = "A high", Abbreviation = "A", FilterId = aceHigh.Id });
            // The group registry goes into Workflow before the build. Group 31 names filter 21,
            // whose ace-high condition decides which hands fall in the group.
            Workflow.RegisterInstance(groups);
            var cbet = Cbet();
            cbet.BoardGroupsIds.Add(31);

            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { cbet, aceHigh }, Hands);

                // Of Ann's two continuation bets, only the one in hand 1002 is on an ace-high
                // flop, so the group holds one of the two.
                Assert.Equal(2, DatabaseTests.Stat("Ann", 3).Cases);
                var boardGroup = DatabaseTests.Stat("Ann", 3).GetBoardGroupStatData(31);
                Assert.Equal((1, 1), (boardGroup.Cases, boardGroup.Opportunites));
            }
        }

        [Fact]
        public async Task ABetSizeCountsTheBetsMadeInItAndThoseThatCouldBe()
        {
            var cbet = Cbet();
            // Sizes are fractions of the pot from 0 to 0.6, and the stack range up to infinity
            // puts no limit on stack size.
            var small = new BetSizingOption { ActionType = ActionTypes.Bet, HandStage = HandStage.Postflop, ToPot = true,
                AmountRange = new Range(0, 0.6), StacksizeToXRange = new Range(0, double.PositiveInfinity), Description = "up to 60% pot" };
            cbet.BetSizing.BetSizingOptions.Add(small);

            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { cbet }, Hands);

                // 0.3 into 0.65 is in the size, 0.6 is not but could have been.
                var sizing = DatabaseTests.Stat("Ann", 3).BetSizingDataSet.GetStatValue(small.IdShort);
                // 0.3 / 0.65 ≈ 0.46 falls in the range and 0.6 / 0.65 ≈ 0.92 does not, so there is
                // one case out of two bets.
                Assert.Equal((1, 2), (sizing.Cases, sizing.Opps));
            }
        }
    }
}
