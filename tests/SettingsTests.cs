/*
 * Tests that settings and logs persist. Each test points SingleFileObject.ConfigDirectory at a
 * fresh temporary directory, and Dispose restores the previous directory and deletes the temporary
 * one. The tests cover config singletons saved and loaded, an auto-built config page, window
 * placements, log sessions, search ranking, dates packed into a day hash and saving from
 * SwitchDatabase.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Config;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates an instance for each test, so every test gets its own directory.
        /// </summary>
        readonly string configDir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = SingleFileObject.ConfigDirectory;

        public SettingsTests()
        {
            SingleFileObject.ConfigDirectory = configDir;
        }

        public void Dispose()
        {
            SingleFileObject.ConfigDirectory = previousDir;
            if (Directory.Exists(configDir))
                Directory.Delete(configDir, true);
        }

        [Fact]
        public void ASettingsSingletonIsSavedAndReadBack()
        {
            var config = ConfigCurrencies.I;
            config.EuroToUsdRatio = 1.1;
            config.MainCurrency = Currencies.Euro;
            config.Save();

            // The currencies singleton is saved to Currencies.cg in the config directory.
            Assert.True(File.Exists(Path.Combine(configDir, "Currencies.cg")));
            var read = new ConfigCurrencies().Load();
            Assert.Equal(1.1, read.EuroToUsdRatio);
            Assert.Equal(Currencies.Euro, read.MainCurrency);
            // MainUnits follows the main currency, so Euro gives EUR.
            Assert.Equal(AmountUnits.EUR, ConfigCurrencies.MainUnits);
        }

        [Fact]
        public void ALoggingPageSavesIntoTheLiveSettings()
        {
            var page = ConfigPage.Create(typeof(ConfigLogging));
            Assert.True(page.IsAutoView);
            // The value is set through the page's property list, and Save writes it both to the
            // live ConfigLogging.I and to disk.
            page.SimpleProperties.Single(x => x.Name == nameof(ConfigLogging.IsPokerMasterLoggingEnabled)).SetValue(page.ViewModel, true);
            page.Save();

            Assert.True(ConfigLogging.I.IsPokerMasterLoggingEnabled);
            Assert.True(new ConfigLogging().Load().IsPokerMasterLoggingEnabled);
        }

        [Fact]
        public void WindowPlacementsAreKept()
        {
            var positions = new ZenreVex.Common.Windows.ConfigWindowsPositions();
            positions.SetPlacement("Replayer", "10,20,800,600");
            positions.Save();

            var read = new ZenreVex.Common.Windows.ConfigWindowsPositions().Load();
            Assert.Equal("10,20,800,600", read.GetPlacement("Replayer"));
            // A window with no saved placement gives null.
            Assert.Null(read.GetPlacement("Reports"));
        }

        [Fact]
        public void LogSessionsWriteToTheLogFile()
        {
            // The directory is set before Enable so that the log file is written under the
            // temporary folder.
            LogSessions.LogsDirectory = Path.Combine(configDir, "logs");
            LogSessions.Enable();
            LogSessions.Main.LogMessage("import finished");

            var log = File.ReadAllText(Path.Combine(configDir, "logs", "logs.sil"));
            Assert.Contains("import finished", log);
            // The log line also carries the session name Main.
            Assert.Contains("Main", log);
        }

        [Fact]
        public void SearchRanksPrefixThenContainsThenAllWords()
        {
            var policy = new SearchHitPolicyWordByWord();

            // Priority 0 is a prefix match, 1 a word contained elsewhere, and 2 when every word
            // appears in any order (a trailing space is ignored). int.MaxValue means a word is
            // missing or the text is empty. Matching ignores case.
            Assert.Equal(0, policy.GetHitSearchedTextPriority("VPIP vs 3bet", "vpip"));
            Assert.Equal(1, policy.GetHitSearchedTextPriority("VPIP vs 3bet", "3bet"));
            Assert.Equal(2, policy.GetHitSearchedTextPriority("VPIP vs 3bet", "3bet vpip"));
            Assert.Equal(2, policy.GetHitSearchedTextPriority("VPIP vs 3bet", "3bet "));
            Assert.Equal(int.MaxValue, policy.GetHitSearchedTextPriority("VPIP vs 3bet", "3bet fold"));
            Assert.Equal(int.MaxValue, policy.GetHitSearchedTextPriority("", "vpip"));
        }

        [Fact]
        public void DatesArePackedIntoADayHash()
        {
            var date = new DateTime(2020, 2, 15);
            // A whole day fits in a ushort.
            ushort hash = date.ToDateHash();

            Assert.Equal(date, hash.ToDateTime());
            Assert.Equal(new DateTime(2020, 2, 20), hash.IncrementDays(5).ToDateTime());
            // Adding days crosses the year end: December 30 plus 5 is January 4.
            Assert.Equal(new DateTime(2020, 1, 4), new DateTime(2019, 12, 30).ToDateHash().IncrementDays(5).ToDateTime());
            // Later days get larger hashes, so hashes compare like dates.
            Assert.True(hash < hash.IncrementDays(5));
        }

        [Fact]
        public void SwitchDatabaseKeepsTheBundledServerForAnotherOfItsDatabasesAndSavesAnyOtherServer()
        {
            var config = ZenreVex.Database.ConfigDbServer.I;
            config.IsUsingCustomServer = false;
            config.BundledServerConnection = new ServerConnection { Host = "localhost", Port = 5433, User = "postgres", Password = "" };

            // The arguments are host, port, user, password and database. They match the bundled
            // connection, so the bundled server stays and only the database name changes.
            SwitchDatabase.Program.Save(new[] { "localhost", "5433", "postgres", "", "tracker2" });

            var saved = new ZenreVex.Database.ConfigDbServer().Load();
            Assert.False(saved.IsUsingCustomServer);
            Assert.Equal("tracker2", saved.DatabaseName);

            // A different host is saved as a custom server with exactly these values, including
            // the password with a space.
            SwitchDatabase.Program.Save(new[] { "pghost", "5433", "ann", "a b", "tracker3" });

            saved = new ZenreVex.Database.ConfigDbServer().Load();
            Assert.True(saved.IsUsingCustomServer);
            Assert.Equal(new ServerConnection { Host = "pghost", Port = 5433, User = "ann", Password = "a b" }, saved.ServerConnection);
            Assert.Equal("tracker3", saved.DatabaseName);
        }
    }
}
