/*
 * Tests two HUD gates with settings redirected to a per-test temporary directory. Without a
 * licence or trial, a table above the free stakes is stopped before its HUD is made. A dragged
 * panel offset that would take the panel off the table is neither applied nor saved. The stake
 * check is read back from a SmartInspect file log, since no HUD gets built here either way.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Hud.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class HudStakeGateTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own directory, so saved settings do not carry from one test
        /// to the next.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "hud-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// ConfigDirectory is process-wide, so its earlier value is kept here and restored in
        /// Dispose, which also deletes the directory with its contents.
        /// </summary>
        readonly string previousConfig = SingleFileObject.ConfigDirectory;

        public HudStakeGateTests()
        {
            WpfTypesUnderMono.Install();
            Directory.CreateDirectory(dir);
            SingleFileObject.ConfigDirectory = dir;
        }

        public void Dispose()
        {
            SingleFileObject.ConfigDirectory = previousConfig;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void WithoutALicenceOnlyATableWithinTheFreeStakesGetsAHud()
        {
            // Both answers must be absent for the gate to run as unlicensed.
            Assert.Null(LicenseProvider.LicenseInfoAnswer);
            Assert.Null(LicenseProvider.TrialInfoAnswer);
            string logFile = Path.Combine(dir, "hud.log");
            var smartInspect = new SmartInspect("test") { Connections = $"file(filename=\"{logFile}\")", Enabled = true };

            // The table's log tells whether the gate stopped the HUD. Past the gate the table's
            // window is measured, which cannot be done here (no window system under Mono).
            (bool stopped, Exception error) CreateHud(double bigBlind)
            {
                var manager = new TableHudManager(new IntPtr(7), Rooms.PokerStars, false) { Log = new SessionAdvanced(smartInspect, "table") };
                var hand = new Hand { GameNumber = 1, Room = Rooms.PokerStars, BBAmount = bigBlind, SBAmount = bigBlind / 2, TableName = "Aludra " + bigBlind };
                var error = Record.Exception(() => manager.CreateHud(new HudData { Hand = hand, HandSource = HandSources.AutoImport, TableHwnd = manager.TableHwnd }));
                Assert.False(manager.IsHudCreated);
                // FileShare.ReadWrite lets the file be read while the logger still holds it open
                // for writing. The table name with its big blind picks this call's lines out of
                // the shared log.
                using (var reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return (reader.ReadToEnd().Split('\n').Any(x => x.Contains("Aludra " + bigBlind) && x.Contains("Out of stakes")), error);
            }

            // A 0.25 big blind passes the gate and then fails at the window measurement, so only
            // the log flag is checked. A 0.5 big blind is stopped with no exception.
            Assert.False(CreateHud(0.25).stopped);
            Assert.Equal((true, null), CreateHud(0.5));
        }

        [Fact]
        public void AnOffsetThatPushesAPanelOffTheTableIsDropped()
        {
            ConfigHudDeltas.I.HudUserDeltas.Clear();
            var size = new Size(800, 600);
            var gameType = new GameType { IsCash = true, BBAmountRange = new Range(0, 1), PlayersInHandRange = new Range(2, 10), TableSizeRange = new Range(2, 10) };
            var moved = new HudDeltaParams(Rooms.PokerStars, 6, gameType, 1, Guid.NewGuid(), false);
            var pushedOff = new HudDeltaParams(Rooms.PokerStars, 6, gameType, 4, Guid.NewGuid(), false);
            Point movedOrigin = HudDeltaHelper.GetPosition(moved, size, 5, 5);
            Point pushedOffOrigin = HudDeltaHelper.GetPosition(pushedOff, size, 5, 5);

            ConfigHudDeltas.I.ShiftDelta(moved, new Point(0.05, 0));
            // A 0.05 shift of the 800-pixel width is 40 pixels, while seat 4's 0.9 shift would
            // take its panel off the table.
            ConfigHudDeltas.I.ShiftDelta(pushedOff, new Point(0, 0.9));

            Assert.Equal(movedOrigin.X + 40, HudDeltaHelper.GetPosition(moved, size, 5, 5).X, 6);
            Assert.Equal(pushedOffOrigin, HudDeltaHelper.GetPosition(pushedOff, size, 5, 5));
            // A fresh instance loaded from disk shows that only seat 1's delta was saved in the
            // temporary directory.
            var saved = new ConfigHudDeltas().Load().HudUserDeltas;
            Assert.Equal(new[] { 1 }, saved.Select(x => x.SeatNmb));
            Assert.Equal(0.05, saved.Single().Delta.X, 6);
        }
    }
}
