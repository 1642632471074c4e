using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.DataView;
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
            public IEnumerable<NicknameRoom> GetPlayers() => new[] { "Nobody".ToNicknameRoom(Rooms.PokerStars), "Big".ToNicknameRoom(Rooms.PokerStars) };
        }

        [Fact]
        public void HandsTabsRowsAreSeenFromTheFirstPlayerInTheHandAndSortedByTheGridsSorters()
        {
            var tabs = new HandsTabsViewModel(new List<ReportHandData>(), new FirstHitePlayerProvider(new Players()), null, null);
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            var later = Hand.FromHandHistory(HandHistoryParserTests.Cash.Replace("2020/05/01", "2020/05/02"));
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
            Assert.Equal(new[] { later, hand }, Sorted(new HandsInTabDatePlayerSorter(), ListSortDirection.Ascending).Select(x => x.Hand));
        }
    }
}
