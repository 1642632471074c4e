/*
 * Checks the data a player's popup opens with. Two cash game types are inserted ahead of the
 * configured ones, three hands with Ann as hero are imported into the fixture's database, and
 * Bob's statistics are then read from a new PsdCache. The finally block removes the inserted game
 * types and the PokerStars hero names and clears the registered cache, so the setup does not leak
 * into other tests.
 */
using System;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// The data a player's main popup opens with, on statistics built from imported hands in the
    /// database of a DatabaseTests fixture.
    /// </summary>
    public class PopupTests : IDisposable
    {
        readonly DatabaseTests database = new DatabaseTests();

        public void Dispose() => database.Dispose();

        /// <summary>
        /// A cash game type for big blinds in [minBb, maxBb], with 2 to 10 players in the hand and
        /// 2 to 10 seats.
        /// </summary>
        static GameTypeOption Cash(int id, double minBb, double maxBb) => new GameTypeOption
        {
            Id = id,
            GameType = new GameType { IsCash = true, BBAmountRange = new Range(minBb, maxBb), PlayersInHandRange = new Range(2, 10), TableSizeRange = new Range(2, 10) }
        };

        /// <summary>
        /// Adds a "Dealt to Ann" line right after the hole-cards marker, so Ann is the hero in each
        /// imported hand.
        /// </summary>
        static string HeroHand(long gameNumber, int scale) =>
            DatabaseTests.Hand(gameNumber, scale).Replace("*** HOLE CARDS ***", "*** HOLE CARDS ***\nDealt to Ann [Ah Kh]");

        [Fact]
        public async Task ThePopupOpensOnTheGameTypeOfMostHandsWithTheHerosHandsAgainstThePlayer()
        {
            var small = Cash(71, 0, 0.15);
            var big = Cash(72, 0.15, 1);
            // The new types go to the front of the configured list.
            ConfigGameTypes.I.GameTypes.InsertRange(0, new[] { small, big });
            try
            {
                await database.BuildStats(HeroHand(1001, 1), HeroHand(1002, 2), HeroHand(1003, 2));
                var bob = new PsdCache().GetPsd("Bob".ToNicknameRoom(Rooms.PokerStars));

                // The hand at scale 1 falls in the small type and the two at scale 2 fall in the
                // big one.
                Assert.Equal((1, 2), (bob.GetHandsCount(small.Id), bob.GetHandsCount(big.Id)));
                // The major game type is the one with the most hands, big with 2; with only cash
                // hands there is no tourney major type.
                Assert.Equal(big.Id, bob.GetMajorGameTypeId());
                Assert.Same(big, bob.GetMajorGameType(isTourney: false));
                Assert.Null(bob.GetMajorGameType(isTourney: true));
                Assert.Equal((1, 2), (bob.GetHerosHandsCount(small.Id), bob.GetHerosHandsCount(big.Id)));
                // Ann's own record gives null for hero data in the big type.
                Assert.Null(new PsdCache().GetPsd("Ann".ToNicknameRoom(Rooms.PokerStars)).GetHerosGameTypeDataFull(big.Id));
            }
            finally
            {
                // The badges loader keeps the first statistics cache the process registers; the
                // players these hands put in it are forgotten.
                Workflow.Get<PsdCache>().Clear();
                // Removes the inserted types by reference, so configured types with equal values
                // stay.
                ConfigGameTypes.I.GameTypes.RemoveAll(x => x == small || x == big);
                ConfigHeronames.I.Heronames.Remove(Rooms.PokerStars);
            }
        }
    }
}
