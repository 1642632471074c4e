/*
 * Tests player notes, unchecked-hand counting and stack-size events. Each test runs in its own
 * temporary directory, with SingleFileObject.ConfigDirectory pointed at a "cfg" folder inside it;
 * both settings are restored in Dispose. One test saves a quick note and reads it back through a
 * new provider. Another publishes an imported hand twice and counts unchecked hands per player,
 * and the last checks that stack-size changes reach only subscribers of the matching player and
 * room.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class NotesTests : IDisposable
    {
        readonly string workingDir = Path.Combine(Path.GetTempPath(), "notes-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = Environment.CurrentDirectory;
        readonly string previousConfig = SingleFileObject.ConfigDirectory;

        public NotesTests()
        {
            Directory.CreateDirectory(workingDir);
            Environment.CurrentDirectory = workingDir;
            SingleFileObject.ConfigDirectory = Path.Combine(workingDir, "cfg");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDir;
            SingleFileObject.ConfigDirectory = previousConfig;
            Directory.Delete(workingDir, true);
        }

        [Fact]
        public void AQuickNoteIsSavedInThePlayersNotesFileAndShownToHisContainers()
        {
            // Players are keyed by nickname together with room.
            var player = "villain".ToNicknameRoom(Rooms.PokerStars);
            var provider = new PlayerNotesProvider();
            Assert.True(provider.GetNotes(player).IsEmptyExceptStatNotes());
            var shown = new List<QuickNoteAddedEventArgs>();
            // The subscriber for this player collects every QuickNoteAddedEventArgs in shown.
            provider.QuickNoteAdded.Subscribe(0, player, null, shown.Add);

            var groupId = Guid.NewGuid();
            provider.AddQuickNote(player, new Note { NoteGroupId = groupId, NoteGroupName = "Reads", NoteBoxData = new NoteBoxData { DocumentsXaml = "<FlowDocument />" } });

            // A second, fresh provider still finds the note, so AddQuickNote saved it rather than
            // only keeping it in memory.
            var read = new PlayerNotesProvider().GetNotes(player);
            Assert.Equal(groupId, read.Notes.Single().NoteGroupId);
            Assert.Equal("<FlowDocument />", read.Notes.Single().NoteBoxData.DocumentsXaml);
            Assert.False(read.IsEmptyExceptStatNotes());
            Assert.Equal(groupId, shown.Single().NoteGroupId);
        }

        [Fact]
        public void ShownAndVpipHandsAreUncheckedOncePerPlayerUntilChecked()
        {
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            // The room is changed to PokerMaster, so the player keys below must use PokerMaster as
            // well.
            hand.Room = Rooms.PokerMaster;
            var service = new UncheckedHandsService();
            var counts = new List<UncheckedHandsCountChangedEventArgs>();
            service.UncheckedHandsCountChanged += counts.Add;

            Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish(hand);
            // The same hand is published twice, yet the counts below stay at 1, so a hand counts
            // once per player.
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish(hand);

            var big = "Big".ToNicknameRoom(Rooms.PokerMaster);
            Assert.Equal(1, service.GetUncheckedHandsCount(big));
            Assert.Equal(1, service.GetUncheckedHandsCount("Btn Guy".ToNicknameRoom(Rooms.PokerMaster)));
            // Small gets no unchecked hand from this hand.
            Assert.Equal(0, service.GetUncheckedHandsCount("Small".ToNicknameRoom(Rooms.PokerMaster)));

            service.SetAllHandsChecked(big);
            Assert.Equal(0, service.GetUncheckedHandsCount(big));
            // Checking all of Big's hands sets the count to 0 and raises a change event carrying
            // 0.
            Assert.Equal(0, counts.Last(x => x.Player.Equals(big)).UncheckedHandsCount);
        }

        [Fact]
        public void AStackSizeChangeReachesOnlyThatPlayersSubscribers()
        {
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            var aggregator = new PlayerStacksizeDataChangedEventAggregator();
            var received = new List<PlayerInHand>();
            aggregator.Subscribe("Big".ToNicknameRoom(Rooms.PokerStars), received.Add);

            // Every player is published under PokerStars, and Big again under Winamax; only one
            // event arrives, so both nickname and room must match.
            hand.Players.ForEach(x => aggregator.OnStacksizeDataChanged(x, Rooms.PokerStars));
            aggregator.OnStacksizeDataChanged(hand.FindPlayer("Big"), Rooms.Winamax);

            Assert.Equal("Big", received.Single().Nickname);
        }
    }
}
