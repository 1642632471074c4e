/*
 * Builds popup, HUD-cell and range-research views as logical trees without creating WPF elements;
 * WpfTypesUnderMono.Install runs before each test. The popup test checks the containers on a page
 * and how a blank text cell is built. The stack-size test shows "--" until a stack is published,
 * and the range report test loads a result while no licence answer exists and checks its postflop
 * diagram cell.
 */
using System;
using System.Linq;
using System.Windows;
using ZenreVex;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Popup, HUD and range research views as their logical trees build them, before any WPF
    /// element is made.
    /// </summary>
    public class PopupViewTests
    {
        public PopupViewTests() => WpfTypesUnderMono.Install();

        [Fact]
        public void APopupPageBuildsItsNotesAndHandsContainersAndABlankTextCell()
        {
            var player = "Bob".ToNicknameRoom(Rooms.PokerStars);
            var notes = new NotesContainer { NoteGroupTitle = "Reads" };
            // Only this note shares the container's group id; the other note in PlayerNotes has a
            // random group.
            var read = new Note { NoteGroupId = notes.NoteGroupId };
            var data = new StatisticsViewData
            {
                Psd = new PlayerStatisticsData { Player = player },
                PlayerNotes = new PlayerNotes { Player = player, Notes = { new Note { NoteGroupId = Guid.NewGuid() }, read } }
            };
            var page = new StatPage { StatPageItems =
            {
                new StatPageItem { Content = notes, Bounds = new Rect(0, 0, 400, 300) },
                new StatPageItem { Content = new HandsContainer(), Bounds = new Rect(400, 0, 600, 600) }
            } };
            var context = new StatisticsViewContext { IsMainPopup = true };

            // With one page, Children.Single() is that page, and its children wrap each item's
            // content view as FirstChild, in item order.
            var items = new PopupViewLogical(new Popup(new[] { page }), data, context).Children.Single().Children;

            Assert.Equal(new[] { typeof(NotesContainerViewLogical), typeof(HandsContainerViewLogical) }, items.Select(x => x.FirstChild.GetType()));
            // The notes view starts with only the notes of its own group.
            Assert.Equal(new[] { read }, ((NotesContainerViewLogical)items[0].FirstChild).InitialNotes);
            // The editor adds blank cells with an empty text content.
            var blank = new StatsTableCell(0, 0, new TextCellContent());
            // A cell with empty text content is built as a plain GridLogical.
            Assert.IsType<GridLogical>(new StatsTableViewLogical(data, context).GetContentLogicalView(blank, data, context));
        }

        [Fact]
        public void AStackSizeCellOutsideAHandShowsNoStackUntilTheHudPublishesOne()
        {
            var utg = Hand.FromHandHistory(HandHistoryParserTests.Cash).FindPlayer("Utg");
            var stacks = new PlayerStacksizeDataChangedEventAggregator();
            var data = new StatisticsViewData { Psd = new PlayerStatisticsData { Player = "Utg".ToNicknameRoom(Rooms.PokerStars) } };
            var cell = new StacksizeViewLogical(new StacksizeCellContent(), data, new StatisticsViewContext { StacksizeEventAggregator = stacks });
            // Before any stack is published the cell shows "--".
            Assert.Equal("--", cell.StatValueString);

            stacks.OnStacksizeDataChanged(utg, Rooms.PokerStars);

            // Once Utg's stack from the Cash hand is published for PokerStars, the cell shows "50"
            // and asks for an update.
            Assert.Equal(("50", true), (cell.StatValueString, cell.RequiresUpdate));
        }

        [Fact]
        public void WithTheLicenceRefusedARangeResearchReportIsRestrictedAndShowsNoPostflopDiagram()
        {
            // The test depends on no licence answer having been received.
            Assert.Null(LicenseProvider.LicenseInfoAnswer);
            var report = new RangeReport { CustomPopup = new Popup() };
            var result = new RangeReportResultViewModel(new RangeReportResult
            {
                Header = new RangeReportResultHeader(report, 0, 0, 0, 0, DateTime.Now),
                Data = new RangeReportResultData()
            });

            // Load sets up the StatisticsViewContext and StatisticsViewData that the cell below is
            // built with.
            result.Load();

            // A restricted table shows no postflop diagram in its cell.
            var context = result.StatisticsViewContext;
            var diagram = new StatsTableCell(0, 0, new PostflopDiagramCellContent());
            // Under the restriction, the postflop diagram cell is built as a plain GridLogical.
            Assert.IsType<GridLogical>(new StatsTableViewLogical(result.StatisticsViewData, context).GetContentLogicalView(diagram, result.StatisticsViewData, context));
        }
    }
}
