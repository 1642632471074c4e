/*
 * Exercises views built on a parsed hand: hand-list rows with their focus player, money columns
 * and sorters, the plot summary of streets, folds, pots and showdown, a hand parsed from a
 * StringBuilder, and posting a history to a share server. Most tests parse
 * HandHistoryParserTests.Cash, so their expected numbers come from that text. The share test
 * starts a local HTTP server on a free loopback port and points the global share setting at it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Classes;
using ZenreVex.DataView.HandList;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class HandsTests
    {
        class Players : IPlayersProvider
        {
            /// <summary>
            /// Nobody is not seated in the Cash hand, so the rows are seen from Big.
            /// </summary>
            public IEnumerable<NicknameRoom> GetPlayers() => new[] { "Nobody".ToNicknameRoom(Rooms.PokerStars), "Big".ToNicknameRoom(Rooms.PokerStars) };
        }

        [Fact]
        public void HandsTabsRowsAreSeenFromTheFirstPlayerInTheHandAndSortedByTheGridsSorters()
        {
            var tabs = new HandsTabsViewModel(new List<ReportHandData>(), new FirstHitePlayerProvider(new Players()), null, null);
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            // The same hand one day later, used only by the date sorter.
            var later = Hand.FromHandHistory(HandHistoryParserTests.Cash.Replace("2020/05/01", "2020/05/02"));
            // Amounts come in hundredths: 7950 gives NetWon 79.5, and 7950 - 12000 = -4050 gives
            // EvNetWon -40.5. The lost row is -5 on both.
            var won = tabs.CreateRow(hand, new ReportHandData { AmountWon = 7950, AllInEvDiff = -12000 });
            var lost = tabs.CreateRow(later, new ReportHandData { AmountWon = -500, AllInEvDiff = 0 });

            Assert.Equal("Big", won.HandViewProps.PlayerInFocus);
            Assert.Equal(79.5, won.NetWon);
            Assert.Equal(-40.5, won.EvNetWon);

            // The grid's first click on a column sorts Ascending: these sorters then put the largest
            // first, and Descending puts it last.
            List<HandInTabsData> Sorted(ZenreVex.Common.ICustomSorter sorter, ListSortDirection direction)
            {
                sorter.SortDirection = direction;
                var rows = new List<HandInTabsData> { won, lost };
                rows.Sort((x, y) => sorter.Compare(x, y));
                return rows;
            }
            Assert.Equal(new[] { won, lost }, Sorted(new HandsInTabNetWonSorter(), ListSortDirection.Ascending));
            Assert.Equal(new[] { lost, won }, Sorted(new HandsInTabNetWonSorter(), ListSortDirection.Descending));
            Assert.Equal(new[] { lost, won }, Sorted(new HandsInTabEvNetWonSorter(), ListSortDirection.Ascending));
            // Under Ascending the later hand sorts first, by the same largest-first rule.
            Assert.Equal(new[] { later, hand }, Sorted(new HandsInTabDatePlayerSorter(), ListSortDirection.Ascending).Select(x => x.Hand));
        }
            [Fact]
        public void HandPlotInfoGathersFoldsPotsAndShowdownOfAHand()
        {
            var plot = HandPlotInfo.FromHand(Hand.FromHandHistory(HandHistoryParserTests.Cash));

            Assert.Equal(new[] { Streets.Preflop, Streets.Flop, Streets.Turn, Streets.River }, plot.StreetInfos.Select(x => x.Street).ToArray());
            var preflop = plot.StreetInfos[0].Actions;
            // Consecutive folds merge into one entry with a count. Utg's fold, the button's raise,
            // Small's fold and Big's call make the four preflop entries, and the blinds are not
            // among them.
            Assert.Equal(1, Assert.IsType<MultipleFoldsActionHandPlotInfo>(preflop[0]).FoldsCount);
            Assert.Equal("Btn Guy", Assert.IsType<SingleActionHandPlotInfo>(preflop[1]).Nickname);
            Assert.Equal(1, Assert.IsType<MultipleFoldsActionHandPlotInfo>(preflop[2]).FoldsCount);
            Assert.Equal(4, preflop.Count);

            var flop = plot.StreetInfos[1];
            // 0.5 from Small plus 3 each from the button and Big makes 6.5 going to the flop.
            Assert.Equal(6.5, flop.Pot);
            Assert.Equal(2, flop.PlayersCount);
            Assert.Equal("2c7d9h", flop.Board);
            // Both players were all-in on the turn, so the river has no actions but still two
            // players.
            Assert.Empty(plot.StreetInfos[3].Actions);
            Assert.Equal(2, plot.StreetInfos[3].PlayersCount);

            Assert.True(plot.Showdown.HasShowdown);
            var big = plot.Showdown.PlayerResults.Single(x => x.IsWinner);
            Assert.Equal("Big", big.Nickname);
            Assert.Equal(HandPlotHandValues.Trips, big.HandValue);
            Assert.Equal(HandPlotHandValues.Pair, plot.Showdown.PlayerResults.Single(x => x.Nickname == "Btn Guy").HandValue);
        }

        [Fact]
        public void ANotedHandIsReadBackForItsRowAndAnUnreadableOneIsSkipped()
        {
            var hand = Hand.FromHandHistory(new StringBuilder(HandHistoryParserTests.Cash), null, null, null, false, false);

            Assert.Equal(HandHistoryParserTests.Cash, hand.HH.ToString());
            Assert.True(hand.SomebodyDidVip);
            // The river was dealt out after the all-in on the turn.
            Assert.Equal(Streets.River, hand.LastStreet);
            Assert.Equal(3, hand.GetCardsOnStreet(Streets.Flop).Count);
            Assert.Equal("Ks", hand.GetCardsOnStreet(Streets.Turn).Single().Abbreviation);
            // Check, bet, raise and call, in their short forms.
            Assert.Equal("XBRC", string.Concat(hand.GetStreetData(Streets.Flop).Actions.Select(x => x.Type.ToShortAbr())));

            // This overload gives null for text it cannot read.
            Assert.Null(Hand.FromHandHistory(new StringBuilder("PokerStars Hand #1: broken"), null, null, null, false, false));
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // share server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task HandPostServiceGivesTheLinkTheShareServerAnswersAndNullWhenNoServerAnswers()
        {
            int port = FreePort();
            var server = new HandShareServer.Program($"http://127.0.0.1:{port}/");
            server.Start();
            try
            {
                var plot = HandPlotInfo.FromHand(Hand.FromHandHistory(HandHistoryParserTests.Cash));
                // The share setting is a global instance, and pointing it at the local server's
                // hands path makes Post upload there.
                ConfigHandShare.I.ServerUrl = $"http://127.0.0.1:{port}/hands/";
                string link = await HandPostService.Post(plot.HandHistory);
                // Downloading the returned link gives back the exact text that was posted.
                Assert.Equal(plot.HandHistory, new WebClient { Encoding = Encoding.UTF8 }.DownloadString(link));

                // With a second free port where nothing listens, Post gives null rather than
                // throwing.
                ConfigHandShare.I.ServerUrl = $"http://127.0.0.1:{FreePort()}/hands/";
                Assert.Null(await HandPostService.Post(plot.HandHistory));
            }
            finally
            {
                // Stopped in finally so a failed assertion does not leave the server listening.
                server.Stop();
            }
        }
    }
}
