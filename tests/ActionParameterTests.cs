/*
 * Tests that build preflop action-row filters, run poker hand histories through a test database
 * and check each player's cases and opportunities for them. Each test makes filters with Filter,
 * feeds them and hand texts from Hand to BuildStats inside a DatabaseTests scope, then reads the
 * counts per nickname through CasesOpps. Every hand from Hand seats the same four players: Ann on
 * the button, Bob in the small blind, Cid in the big blind, Dan first to act.
 */
using System.Linq;
using System.Threading.Tasks;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class ActionParameterTests
    {
        /// <summary>
        /// Ann on the button, Bob and Cid in the blinds and Dan first to act, $10 each at
        /// $0.05/$0.10; the lines follow the blinds.
        /// </summary>
        static string Hand(long gameNumber, params string[] lines) => $@"PokerStars Hand #{gameNumber}:  Hold'em No Limit ($0.05/$0.1 USD) - 2020/05/01 12:30:45
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Ann ($10 in chips)
Seat 2: Bob ($10 in chips)
Seat 3: Cid ($10 in chips)
Seat 4: Dan ($10 in chips)
Bob: posts small blind $0.05
Cid: posts big blind $0.1
*** HOLE CARDS ***
{string.Join("\n", lines)}
*** SUMMARY ***";

        /// <summary>
        /// Dan folds, Ann raises, both blinds call; Ann takes the flop.
        /// </summary>
        static readonly string BlindsCall = Hand(2001, "Dan: folds", "Ann: raises $0.2 to $0.3", "Bob: calls $0.25", "Cid: calls $0.2",
            "*** FLOP *** [2c 7d 9h]", "Bob: checks", "Cid: checks", "Ann: bets $0.5", "Bob: folds", "Cid: folds");

        /// <summary>
        /// Wraps the given actions into one preflop action row. CasesOpps looks stats up by the id,
        /// so filters checked in one test get distinct ids.
        /// </summary>
        static Filter Filter(int id, params ActionInFilter[] row)
        {
            var filter = new Filter { Id = id, Name = "filter " + id };
            filter.Streets.Add(new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = row.ToList() } } });
            return filter;
        }

        static (int, int) CasesOpps(string nickname, Filter filter)
        {
            StatData stat = DatabaseTests.Stat(nickname, filter.Id);
            // A player with no stat for the filter reads as (0, 0), so every player compares as a
            // tuple.
            return (stat?.Cases ?? 0, stat?.Opportunities ?? 0);
        }

        [Fact]
        public async Task TheRequiredFoldToStealStatCountsOnlyAStealThatIsTheFirstNonFoldAction()
        {
            var foldToSteal = RequiredStatsBuilder.Build(RequiredStats.FoldToStealBBvsBTN).Build();
            using (var database = new DatabaseTests())
            {
                // In hand 1002 Dan calls before Ann raises, so Ann's raise is not the first action
                // other than a fold.
                await database.BuildStats(new[] { foldToSteal }, DatabaseTests.Hand(1001),
                    Hand(1002, "Dan: calls $0.1", "Ann: raises $0.3 to $0.4", "Bob: folds", "Cid: folds", "Dan: folds"));

                // Cid folds to Ann's raise in hand 1002, yet only one case and one opportunity are
                // expected across both hands. Going by the test's name, that raise is not taken as
                // a steal.
                Assert.Equal((1, 1), CasesOpps("Cid", foldToSteal));
            }
        }

        [Fact]
        public async Task PositionsAreTakenToEveryoneLeftOrToThoseWhoPutMoneyIn()
        {
            var outOfPosition = Filter(11, new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Call, true).SetPar(ActionParameters.IsOutOfPositionToEveryone));
            var inPositionToVpiped = Filter(12, new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Call, true).SetPar(ActionParameters.IsInPositionPostflopToAllVpiped));
            // A flag holding 0 asks for its opposite.
            var notOutOfPosition = Filter(13, new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Call, true).SetPar(ActionParameters.IsOutOfPositionToEveryone, 0));
            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { outOfPosition, inPositionToVpiped, notOutOfPosition }, BlindsCall,
                    Hand(2002, "Dan: raises $0.2 to $0.3", "Ann: calls $0.3", "Bob: folds", "Cid: folds", "*** FLOP *** [2c 7d 9h]", "Dan: bets $0.4", "Ann: folds"));

                // The small blind acts first after the flop; the big blind acts after him only.
                Assert.Equal(new[] { (0, 1), (1, 2), (0, 2) }, new[] { "Ann", "Bob", "Cid" }.Select(x => CasesOpps(x, outOfPosition)));
                Assert.Equal(new[] { (1, 1), (0, 2), (0, 2) }, new[] { "Ann", "Bob", "Cid" }.Select(x => CasesOpps(x, inPositionToVpiped)));
                // Cid's call in the first hand is no call out of position, because Bob acts before
                // him after the flop. So it counts here, while Bob's call counts only for filter
                // 11.
                Assert.Equal(new[] { (1, 1), (0, 2), (1, 2) }, new[] { "Ann", "Bob", "Cid" }.Select(x => CasesOpps(x, notOutOfPosition)));
            }
        }

        [Fact]
        public async Task ALimpCallsTheBlindBeforeAnybodyRaised()
        {
            var limp = Filter(21, new ActionInFilter(ActionTypes.Call, true).SetPar(ActionParameters.IsLimp));
            var limpTwice = Filter(22, new ActionInFilter(ActionTypes.Call, true).SetPar(ActionParameters.IsLimp), new ActionInFilter(ActionTypes.Raise, false),
                new ActionInFilter(ActionTypes.Call, true).SetPar(ActionParameters.IsLimp));
            using (var database = new DatabaseTests())
            {
                // In the second hand Dan and Ann both limp before Bob raises, and Dan then calls
                // that raise.
                await database.BuildStats(new[] { limp, limpTwice }, BlindsCall,
                    Hand(2003, "Dan: calls $0.1", "Ann: calls $0.1", "Bob: raises $0.4 to $0.5", "Cid: folds", "Dan: calls $0.4", "Ann: folds",
                        "*** FLOP *** [2c 7d 9h]", "Bob: bets $0.6", "Dan: folds"));

                // Ann's raise breaks Bob's row in the first hand; Dan's call of Bob's raise is no limp.
                Assert.Equal(new[] { (1, 2), (0, 1), (1, 2) }, new[] { "Ann", "Bob", "Dan" }.Select(x => CasesOpps(x, limp)));
                // Both Ann and Dan limp and face Bob's raise. Ann folds, and Dan's call comes
                // after a raise, so neither completes the row: each has one opportunity and no
                // case.
                Assert.Equal(new[] { (0, 1), (0, 1) }, new[] { "Ann", "Dan" }.Select(x => CasesOpps(x, limpTwice)));
            }
        }

        [Fact]
        public async Task APossibleRaiseRangeHitsWhenItReachesTheFiltersBound()
        {
            var canRaiseTo50BB = Filter(31, new ActionInFilter(ActionTypes.Raise, true).SetPar(ActionParameters.PossibleRaiseRangeInBBLeft, 50));
            var canRaiseToAtMost3BB = Filter(32, new ActionInFilter(ActionTypes.Raise, true).SetPar(ActionParameters.PossibleRaiseRangeInBBRight, 3));
            using (var database = new DatabaseTests())
            {
                // The game number is replaced as well, so the two hands keep distinct numbers.
                await database.BuildStats(new[] { canRaiseTo50BB, canRaiseToAtMost3BB }, BlindsCall,
                    BlindsCall.Replace("#2001", "#2004").Replace("Ann ($10 in chips)", "Ann ($3 in chips)"));

                // Ann could raise to 2 BB up to her stack of 100 BB, then of 30 BB.
                Assert.Equal((1, 2), CasesOpps("Ann", canRaiseTo50BB));
                // With $0.10 blinds, Ann's $10 is 100 BB and her $3 is 30 BB. Her 2-to-30 BB range
                // stops short of 50, so filter 31 counts only the first hand. Both ranges start at
                // 2 BB, within filter 32's bound of 3, so it counts both.
                Assert.Equal((2, 2), CasesOpps("Ann", canRaiseToAtMost3BB));
            }
        }
    }
}
