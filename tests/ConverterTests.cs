/*
 * Checks the converter that moves data from the old formats in ConvertFrom2_0Lib.Old to the
 * current model. Each test instance works in a fresh temp folder made the current directory, with
 * SingleFileObject.ConfigDirectory pointed at a cfg subfolder. Dispose restores both and deletes
 * the folder. The theory turns hand-strength expression strings into card trees and prints them
 * through Show. The fact writes an old filter, colour markers and notes where the old layout keeps
 * them, runs MainConverter.Convert once, and reads the results back from their new locations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using ConvertFrom2_0Lib;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.DataModel;
using ZenreVex.Database;
using Xunit;
using Old = ConvertFrom2_0Lib.Old;

namespace CalsaLia.Tests
{
    public class ConverterTests : IDisposable
    {
        /// <summary>
        /// A unique folder per instance keeps one test's files out of the next one's view.
        /// </summary>
        readonly string workingDir = Path.Combine(Path.GetTempPath(), "conv-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = Environment.CurrentDirectory;
        /// <summary>
        /// Environment.CurrentDirectory is process-wide, so the previous value and the old
        /// ConfigDirectory are kept and put back in Dispose.
        /// </summary>
        readonly string previousConfig = SingleFileObject.ConfigDirectory;

        public ConverterTests()
        {
            WpfTypesUnderMono.Install();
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

        static string Cwd => Environment.CurrentDirectory;

        /// <summary>
        /// The index into this array is the cell id used in expressions. For example, Cells(1)
        /// makes a cell whose mask is flags[1], HighCardK, and Cells(12) makes one with HighCard98.
        /// </summary>
        static readonly Old.FlopBoard[] flags = { Old.FlopBoard.HighCardA, Old.FlopBoard.HighCardK, Old.FlopBoard.HighCard72, Old.FlopBoard.SecondCardK, Old.FlopBoard.SecondCard72, Old.FlopBoard.ThirdCard72, Old.FlopBoard.ThreeOnBoard, Old.FlopBoard.AllThreeCardsOfOneSuit, Old.FlopBoard.ExactlyTwoCardsOfOneSuit, Old.FlopBoard.AllThreeCardsOfDifferrentSuit, Old.FlopBoard.HighCardQJ, Old.FlopBoard.HighCardT8, Old.FlopBoard.HighCard98 };
        /// <summary>
        /// Maps each converted new-format FlopBoard mask back to its cell id so Show can print c1,
        /// c2 and so on. It is static and rebuilt by every Cells call, so it only fits the last
        /// cells built. ToDictionary throws if two flags convert to the same mask.
        /// </summary>
        static Dictionary<FlopBoard, int> ids;

        static Dictionary<int, Old.HandStrengthFilterCell> Cells(params int[] cellIds)
        {
            var d = cellIds.ToDictionary(x => x, x => new Old.HandStrengthFilterCell { FlopBoardMask = flags[x] });
            ids = d.ToDictionary(x => FilterConverter.ConvertHandStrengthCell(x.Value).FlopBoardMask, x => x.Key);
            return d;
        }

        /// <summary>
        /// Renders a converted tree as text. Cells print as c plus their id, operators by enum
        /// name, and nested cards in brackets with their items separated by spaces. Anything else
        /// prints as ?.
        /// </summary>
        static string Show(ProtoObject item)
        {
            switch (item)
            {
                case HandStrengthCardCell c: return "c" + ids[c.FlopBoardMask];
                case HandStrengthCardOperator o: return o.Operator.ToString();
                case HandStrengthCard card: return "[" + string.Join(" ", card.Items.Select(Show)) + "]";
            }
            return "?";
        }

        /// <summary>
        /// Trace of 1&amp;2|3: &amp; joins c1 and c2 into a nested card, then | joins that card
        /// with c3. 1&amp;!2 yields a single AndNot operator, !!5 cancels to [c5], and redundant
        /// parentheses leave no extra nesting. Only ids 1 to 5 and 12 exist among the cells.
        /// </summary>
        [Theory]
        [InlineData("1&2|3", "[[c1 And c2] Or c3]")]
        [InlineData("(1|2)&3", "[[c1 Or c2] And c3]")]
        [InlineData("1&!2", "[c1 AndNot c2]")]
        [InlineData("!(1&2)|3", "[[Not [c1 And c2]] Or c3]")]
        [InlineData("((1&2))", "[c1 And c2]")]
        [InlineData("!!5", "[c5]")]
        public void ExpressionBuildsTree(string expr, string expected)
        {
            var hs = FilterConverter.ConvertHandStrengthFilter(new Old.HandStrengthFilter { SystemStr = expr, DicId_HandStrengthCell = Cells(1, 2, 3, 4, 5, 12) });
            Assert.Equal(expected, Show(hs.Card));
        }

        [Fact]
        public void ConvertsOldFiltersMarkersAndNotes()
        {
            // Old filters are saved with the old protobuf model, and markers and notes with XML,
            // under paths joined with backslashes below the current directory.
            var oldModel = new SaveLoadObjectProto(Old.ProtobufOldModel.Model);
            Directory.CreateDirectory(Cwd + "\\Config\\Filters\\");
            var oldFilter = new Old.Filter { Id = 3, Name = "Cbet" };
            oldFilter.HandOptions.Add(Old.HandOptionParameters.HeroOnBB, 1);
            oldFilter.HandStregth.SystemStr = "1&!2|3";
            // The three cells use a flop, a turn and a river mask. Old QJ must become HighCardQ |
            // HighCardJ, and old RiverBoard.A must become RiverCardA.
            oldFilter.HandStregth.DicId_HandStrengthCell = new Dictionary<int, Old.HandStrengthFilterCell>
            {
                { 1, new Old.HandStrengthFilterCell { FlopBoardMask = Old.FlopBoard.HighCardQJ, HandValueStreet = Streets.Flop, HandValueMask = Old.HandValues.TwoPairOrTrips } },
                { 2, new Old.HandStrengthFilterCell { TurnBoardMask = Old.TurnBoard.KJ | Old.TurnBoard.xxyy } },
                { 3, new Old.HandStrengthFilterCell { RiverBoardMask = Old.RiverBoard.A } },
            };
            oldModel.SaveObject(Cwd + "\\Config\\Filters\\Cbet.filter", oldFilter);
            var markerId = Guid.NewGuid();
            new SaveLoadObjectXML().SaveObject(Cwd + "\\Config\\colorMarkers.cg", new Old.ConfigColorMarkers { ColorMarkers = { new Old.ColorMarker { Id = markerId, Color = "#00FF00", Description = "fish" } } });
            Directory.CreateDirectory(Cwd + "\\ColorMarkers");
            // This marker has a fresh id but the same colour as the configured marker. The
            // assertion further down expects the converted player marker to carry markerId.
            new SaveLoadObjectXML().SaveObject(Cwd + "\\ColorMarkers\\p.cm", new Old.PlayerColorMarker { Player = new Old.Player { Nickname = "villain", Room = Rooms.PokerStars }, ColorMarker = new Old.ColorMarker { Id = Guid.NewGuid(), Color = "#00FF00" } });
            Directory.CreateDirectory(Cwd + "\\Notes");
            var notes = new PlayerNotes { Player = new NicknameRoom { Nickname = "hero", Room = Rooms.PokerStars } };
            notes.Notes.Add(new Note { NoteGroupName = "G", FilterId = 3, NoteBoxData = new NoteBoxData { DocumentsXaml = "<x/>", NotedHands = { new NotedHand { Hh = "hh", OffsetIndex = 2 } } } });
            new SaveLoadObjectXML().SaveObject(Cwd + "\\Notes\\a.h2nnote", notes);

            // Convert runs once over everything written above. The checks after it read the new
            // files and expect the old filter (with no .old copy) and the old note file to be
            // gone.
            new MainConverter().Convert();

            var filter = new SaveLoadObjectProto().LoadObject<ZenreVex.Model.Filter>(PathsProvider.GetAbsoluteDir<ZenreVex.Model.Filter>() + "\\Cbet.filter");
            Assert.Equal(1, filter.HandOptions[HandOptionParameters.HeroOnBb]);
            var card = filter.HandStregth.Card;
            // The outer card is [inner Or c3], because & with ! binds first. So Items[0] is the
            // nested [c1 AndNot c2] and Items[2] is the river cell.
            var inner = (HandStrengthCard)card.Items[0];
            Assert.Equal(FlopBoard.HighCardQ | FlopBoard.HighCardJ, ((HandStrengthCardCell)inner.Items[0]).FlopBoardMask);
            Assert.Equal(HandStrengthOperators.AndNot, ((HandStrengthCardOperator)inner.Items[1]).Operator);
            Assert.Equal(HandStrengthOperators.Or, ((HandStrengthCardOperator)card.Items[1]).Operator);
            Assert.Equal(RiverBoard.RiverCardA, ((HandStrengthCardCell)card.Items[2]).RiverBoardMask);
            Assert.False(File.Exists(Cwd + "\\Config\\Filters\\Cbet.filter.old"));

            var markers = new ZenreVex.Config.ConfigColorMarkers().Load();
            Assert.Equal(markerId, markers.ColorMarkers.Single().Id);
            // The new file name is built from nickname and room, here villain,PS.cmarker for
            // PokerStars.
            var playerMarker = new SaveLoadObjectJson().LoadObject<ZenreVex.Model.PlayerColorMarker>(PathsProvider.GetAbsoluteDir<ZenreVex.Model.PlayerColorMarker>() + "\\villain,PS.cmarker");
            Assert.Equal(markerId, playerMarker.ColorMarker.Id);

            var newNotes = new SaveLoadObjectJson().LoadObject<PlayerNotes>(PlayerNotesSaveLoad.GetPath(notes.Player));
            Assert.Equal("hh", newNotes.Notes.Single().NoteBoxData.NotedHands.Single().Hh);
            Assert.False(File.Exists(Cwd + "\\Notes\\a.h2nnote"));
        }
    }
}
