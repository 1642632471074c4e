/*
 * Integration tests that run the program's database, import, statistics, export and auto-import
 * code against a live PostgreSQL server, each test on a database of its own with a random name.
 * The constructor points the process-wide config directory and connection provider at a new temp
 * folder and that database, and Dispose drops the database and restores the folder, so each test
 * starts empty. Shared helpers build the data: Hand and TournamentHand write hand-history text,
 * ImportFiles creates the database and imports files written into the temp folder, and BuildStats
 * also registers the statistics services and builds the unbuilt hands. The class is also the
 * load-status observer passed to DatabaseLoader: it records status messages and fails on any
 * startup dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ClientServerCommon;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Telemetry;
using Npgsql;
using NpgsqlTypes;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Runs against the PostgreSQL server that .ci/run starts; the standard PGHOST, PGPORT, PGUSER
    /// and PGPASSWORD variables say where it is.
    /// </summary>
    public class DatabaseTests : IDisposable, ILoadStatusObserver
    {
        /// <summary>
        /// Twelve hex digits of a new Guid keep concurrent runs apart on a shared server; the "N"
        /// format has no hyphens, so the name is only lower-case letters, digits and underscores.
        /// </summary>
        readonly string databaseName = "calsalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        readonly string configDir = Path.Combine(Path.GetTempPath(), "db-config-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the instance is constructed, before the constructor replaces it, so Dispose
        /// can put back the directory that was in force before this test.
        /// </summary>
        readonly string previousConfigDir = SingleFileObject.ConfigDirectory;
        /// <summary>
        /// Filled by OnStatusChanged while DatabaseLoader runs; the first test uses its length to
        /// tell whether the database was created once or twice.
        /// </summary>
        readonly List<string> statuses = new List<string>();

        /// <summary>
        /// A new ServerConnection on every read, so a test can change the one it gets (as
        /// AWrongPasswordIsReportedNotThrown changes Password) without affecting later reads.
        /// PGPORT falls back to 5432 when unset; a non-numeric value makes int.Parse throw.
        /// </summary>
        internal static ServerConnection Server => new ServerConnection
        {
            Host = Environment.GetEnvironmentVariable("PGHOST"),
            Port = int.Parse(Environment.GetEnvironmentVariable("PGPORT") ?? "5432"),
            User = Environment.GetEnvironmentVariable("PGUSER"),
            Password = Environment.GetEnvironmentVariable("PGPASSWORD")
        };

        /// <summary>
        /// Both settings are process-wide, which is why the assembly turns off parallel test runs;
        /// every test class instance replaces them before its test runs.
        /// </summary>
        public DatabaseTests()
        {
            SingleFileObject.ConfigDirectory = configDir;
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I.SetCustomServer(Server, databaseName);
        }

        public void Dispose()
        {
            // Checked first because several tests never create the database, for example
            // AWrongPasswordIsReportedNotThrown.
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
            SingleFileObject.ConfigDirectory = previousConfigDir;
        }

        /// <summary>
        /// Each status message is kept in order for the assertions.
        /// </summary>
        void ILoadStatusObserver.OnStatusChanged(string newStatus) => statuses.Add(newStatus);

        /// <summary>
        /// Throwing turns any path that would show a startup dialog into a test failure instead of
        /// a wait for a user.
        /// </summary>
        void ILoadStatusObserver.OnStartupDialogOpened() => throw new InvalidOperationException("No dialog is expected");

        void ILoadStatusObserver.OnStartupDialogClosed(bool success) => throw new InvalidOperationException("No dialog is expected");

        /// <summary>
        /// Connection loss and reconnection are ignored; no test here checks them.
        /// </summary>
        void IConnectionObserver.OnConnectionLost()
        {
        }

        void IConnectionObserver.OnReconnected()
        {
        }

        /// <summary>
        /// The first call creates and builds the database and reports one status; the second finds
        /// it present, and the single status proves it did no second creation.
        /// </summary>
        [Fact]
        public async Task TheDatabaseIsCreatedAndBuiltOnTheConfiguredServer()
        {
            Assert.False(PgDatabaseHelper.DatabaseExists(databaseName, Server));

            await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, this);
            await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, this);

            Assert.Single(statuses);
            Assert.True(DatabaseService.IsBuilt(Server, databaseName));
            Assert.True(DatabaseService.IsDatabaseEmpty());
            Assert.Equal(0, DatabaseService.GetBuiltHandsCount());
            // The counter starts at 0 and each increment adds to the stored value: 0 + 3 + 4 = 7.
            DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, 3);
            DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, 4);
            Assert.Equal(7, DatabaseService.GetBuiltHandsCount());
            // The players table exists in a built database but has no rows until hands are built.
            Assert.Empty("select room_id, nickname, winnings_summary from player_pdi".ExecuteQuery(r => r.GetString(1)));
        }

        /// <summary>
        /// Stores a Filter as a PostgreSQL large object, reads it back by its oid, then deletes it
        /// and expects reading the same oid to fail.
        /// </summary>
        [Fact]
        public void LargeObjectsRoundTrip()
        {
            WpfTypesUnderMono.Install();
            // Only created, not built: large objects need no program tables.
            PgDatabaseHelper.CreateDatabase(Server, databaseName);

            uint oid = PgDatabaseHelper.SerializeLargeObect(new Filter { Id = 5, Name = "3bet" });
            Assert.Equal("3bet", PgDatabaseHelper.DeserializeLargeObject<Filter>(oid).Name);

            PgDatabaseHelper.DeleteLargeObject(oid);
            Assert.ThrowsAny<Exception>(() => PgDatabaseHelper.DeserializeLargeObject<Filter>(oid));
        }

        [Fact]
        public void AWrongPasswordIsReportedNotThrown()
        {
            var server = Server;
            server.Password = "not the password";

            // A failed login is answered with false rather than an exception.
            Assert.False(PgDatabaseHelper.CanConnect(server));
        }

        /// <summary>
        /// Ann raises on the button, the blinds fold; the stakes are $0.05/$0.10 times scale.
        /// </summary>
        internal static string Hand(long gameNumber, int scale = 1)
        {
            // Multiplies a base stake by scale and prints it with invariant culture and at most
            // two decimals, trailing zeros dropped: with scale 1, 0.1 prints as 0.1; with scale 5,
            // 0.05 prints as 0.25 and 0.1 as 0.5.
            string Amount(double amount) => (amount * scale).ToString("0.##", CultureInfo.InvariantCulture);
            // The amounts add up: Ann puts in 0.3 of which 0.2 comes back uncalled, so the pot is
            // her 0.1 plus the blinds 0.05 and 0.1, giving 0.25. The play date in the header lies
            // between the two cut-off dates of the import-date test.
            return $@"PokerStars Hand #{gameNumber}:  Hold'em No Limit (${Amount(0.05)}/${Amount(0.1)} USD) - 2020/05/01 12:30:45
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Ann ($10 in chips)
Seat 2: Bob ($10 in chips)
Seat 3: Cid ($10 in chips)
Bob: posts small blind ${Amount(0.05)}
Cid: posts big blind ${Amount(0.1)}
*** HOLE CARDS ***
Ann: raises ${Amount(0.2)} to ${Amount(0.3)}
Bob: folds
Cid: folds
Uncalled bet (${Amount(0.2)}) returned to Ann
Ann collected ${Amount(0.25)} from pot
*** SUMMARY ***
Total pot ${Amount(0.25)} | Rake $0
Seat 1: Ann (button) collected (${Amount(0.25)})
Seat 2: Bob (small blind) folded before Flop
Seat 3: Cid (big blind) folded before Flop";
        }

        /// <summary>
        /// A hand of tournament 77 at 10/20 with 75 big blinds each: Ann raises on the button, the
        /// blinds fold.
        /// </summary>
        internal static string TournamentHand(long gameNumber, string buyIn)
        {
            // The buy-in text is left to the caller; the tournament number 77 and the header date
            // give the exported file names HH… T77 and TS… T77 that the summary test expects.
            return $@"PokerStars Hand #{gameNumber}: Tournament #77, {buyIn} USD Hold'em No Limit - Level I (10/20) - 2020/05/01 12:30:45 ET
Table '77 1' 9-max Seat #1 is the button
Seat 1: Ann (1500 in chips)
Seat 2: Bob (1500 in chips)
Seat 3: Cid (1500 in chips)
Bob: posts small blind 10
Cid: posts big blind 20
*** HOLE CARDS ***
Ann: raises 40 to 60
Bob: folds
Cid: folds
Uncalled bet (40) returned to Ann
Ann collected 50 from pot
*** SUMMARY ***
Total pot 50 | Rake 0
Seat 1: Ann (button) collected (50)
Seat 2: Bob (small blind) folded before Flop
Seat 3: Cid (big blind) folded before Flop";
        }

        /// <summary>
        /// Creates the database if needed, registers the base-stats repository, writes the texts to
        /// numbered files in the temp folder and imports them with DateTime.MinValue as cut-off, so
        /// no hand is too old. Called with no texts it only prepares the database and services. The
        /// returned observer holds the import counts.
        /// </summary>
        internal async Task<LightImportObserver> ImportFiles(params string[] contents)
        {
            await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, this);
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());
            Directory.CreateDirectory(configDir);
            // The file for the i-th text is hands{i}.txt, so a test can address a file by its
            // index, as the duplicate test does with hands1.txt.
            var files = contents.Select((text, i) => Path.Combine(configDir, $"hands{i}.txt")).ToArray();
            for (int i = 0; i < files.Length; i++)
                File.WriteAllText(files[i], contents[i]);
            var observer = new LightImportObserver();
            ImportHelper.ImportLightFromFiles(files, CancellationToken.None, observer, DateTime.MinValue);
            return observer;
        }

        [Fact]
        public async Task AHandHistoryFileIsImportedWithoutDuplicates()
        {
            // Hand 1001 appears twice, so three hands are imported and one is a duplicate; the
            // second file holds no hand yet still counts as processed, giving two files.
            var observer = await ImportFiles(string.Join("\n\n\n", Hand(1001), Hand(1002), Hand(1003), Hand(1001)), "nothing a poker client wrote");

            Assert.Equal(3, observer.HandsImportedCount);
            Assert.Equal(1, observer.DuplicatesCount);
            Assert.Equal(2, observer.FilesProcessedCount);
            Assert.Equal(new long[] { 1001, 1002, 1003 }, "SELECT game_number FROM hands ORDER BY game_number".ExecuteQuery(r => r.GetInt64(0)));

            // hands1.txt is the file without hands; importing it again through the same observer
            // counts it as a duplicate file and adds no row.
            ImportHelper.ImportLightFromFiles(new[] { Path.Combine(configDir, "hands1.txt") }, CancellationToken.None, observer, DateTime.MinValue);
            Assert.Equal(1, observer.DuplicateFilesCount);
            Assert.Equal(3, "SELECT count(*) FROM hands".ExecuteInt());
        }

        [Fact]
        public async Task AFileOfHandsBeforeTheImportDateIsImportedOnceTheDateAllowsIt()
        {
            // No texts: this only creates the database and registers the services.
            await ImportFiles();
            var file = Path.Combine(configDir, "old.txt");
            File.WriteAllText(file, Hand(1001));

            // A cut-off later than the hand's play date skips the hand.
            ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, new LightImportObserver(), new DateTime(2020, 6, 1));
            Assert.Equal(0, "SELECT count(*) FROM hands".ExecuteInt());

            // The same file is taken again once the cut-off is earlier than the play date, so the
            // skipped pass did not mark the file as done.
            ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, new LightImportObserver(), new DateTime(2020, 4, 1));
            Assert.Equal(1, "SELECT count(*) FROM hands".ExecuteInt());
        }

        [Fact]
        public async Task ImportedHandsAreExportedAsText()
        {
            await ImportFiles(string.Join("\n\n\n", Hand(1001), Hand(1002)));
            // Registered before exporting; ExportAsync is given hands read back from the database
            // rows.
            Workflow.RegisterInstance(new HandsSaveService());
            var ids = "SELECT hand_id FROM hands".ExecuteQuery(r => r.GetInt32(0));
            var exportDir = Path.Combine(configDir, "export");

            var result = await new ExportHandsHelper().ExportAsync(ids.ToHandsFromDatabase(false, false), exportDir, CancellationToken.None, null, true);

            Assert.Equal(2, result.HandsSaved);
            // Single requires that both hands end up in exactly one text file anywhere under the
            // export folder.
            var text = File.ReadAllText(Directory.GetFiles(exportDir, "*.txt", SearchOption.AllDirectories).Single());
            Assert.Contains("PokerStars Hand #1001:", text);
            Assert.Contains("PokerStars Hand #1002:", text);
        }

        [Fact]
        public async Task ATournamentsStoredSummaryIsExportedBesideItsHands()
        {
            // The tournament hand is imported before its summary file, and the summary provider is
            // registered before the summary import.
            await ImportFiles(TournamentHand(2001, "$10+$1"));
            const string summary = "PokerStars Tournament #77, No Limit Hold'em\nBuy-In: $10/$1 USD\n3 players\nTournament started 2020/05/01 12:00:00 ET\n  1: Ann (Germany), $30.00 (100%)\nYou finished in 1st place.";
            var summaryFile = Path.Combine(configDir, "TS20200501 T77.txt");
            File.WriteAllText(summaryFile, summary);
            Workflow.RegisterInstance(new UnbuiltTournamentSummariesProvider());
            ImportHelper.ImportLightFromFiles(new[] { summaryFile }, CancellationToken.None, new LightImportObserver(), DateTime.MinValue);
            Workflow.RegisterInstance(new HandsSaveService());
            var exportDir = Path.Combine(configDir, "export");

            var result = await new ExportHandsHelper().ExportAsync("SELECT hand_id FROM hands".ExecuteQuery(r => r.GetInt32(0)).ToHandsFromDatabase(false, false),
                exportDir, CancellationToken.None, new TournamentSummaryTextProvider(), false);

            Assert.Equal(1, result.TournamentSummariesSaved);
            Assert.Contains("PokerStars Hand #2001:", File.ReadAllText(Path.Combine(exportDir, "HH20200501 T77.txt")));
            // The summary is written with \n line breaks and compared after they are turned into
            // the platform's line breaks, since the exported file uses those.
            Assert.Equal(summary.Replace("\n", Environment.NewLine), File.ReadAllText(Path.Combine(exportDir, "TS20200501 T77.txt")));
        }

        /// <summary>
        /// Writes one player row directly: the room as a smallint and the winnings summary
        /// serialised by ProtoHelper into a bytea column.
        /// </summary>
        static void InsertPlayerPdi(string nickname, int cashHands, double netWon)
        {
            var summary = new PlayerWinningsSummary();
            summary.CashWinData.HandsCount = cashHands;
            summary.CashWinData.NetWon = netWon;
            "INSERT INTO player_pdi (room_id, nickname, winnings_summary) VALUES (:room, :nickname, :summary)".ExecuteNonQuery(
                new NpgsqlParameter("room", NpgsqlDbType.Smallint) { Value = (short)Rooms.PokerStars },
                new NpgsqlParameter("nickname", nickname),
                new NpgsqlParameter("summary", NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(summary) });
        }

        /// <summary>
        /// Two rows for alice and one for bob: Reload merges them into two players, alice with 10 +
        /// 3 = 13 hands and 5 + 1 = 6 net won, and bob with 7 hands, so alice is the most active.
        /// </summary>
        [Fact]
        public async Task ThePlayersListReadsThePlayersFromPlayerPdi()
        {
            await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, this);
            InsertPlayerPdi("alice", 10, 5);
            InsertPlayerPdi("alice", 3, 1);
            InsertPlayerPdi("bob", 7, -2);
            var players = new PlayersRepository();

            Assert.Equal(2, players.Reload());

            var alice = players.GetPlayer("alice".ToNicknameRoom(Rooms.PokerStars));
            Assert.Equal(13, alice.HandsCount);
            Assert.Equal(6, alice.WinningsSummary.CashWinData.NetWon);
            Assert.Contains(players.GetAllPlayers(), x => x.Player.Nickname == "bob" && x.Player.Room == Rooms.PokerStars);
            Assert.Equal("alice", players.GetMostActivePlayer().Player.Nickname);

            // A second load counts the hands afresh.
            players.Reload();
            // 13 + 7 = 20 hands, not 40: a second Reload replaces the counts instead of adding to
            // them.
            Assert.Equal(20, players.CashHandsCount);
        }
    
        /// <summary>
        /// Registered as IEncryptedMessageSender by RegisterStatisticsServices, so the statistics
        /// code finds a sender that carries no decryptor.
        /// </summary>
        sealed class NoLicenceAnswers : IEncryptedMessageSender
        {
            // The licence server has sent no answer, so there is nothing to decrypt.
            public StreamDecryptor Decryptor => null;
        }

        /// <summary>
        /// Imports the hands and builds their statistics with a VPIP filter, registered as the
        /// program's modules register the services.
        /// </summary>
        internal async Task BuildStats(params string[] hands)
        {
            // The default filter list is only the VPIP filter with id 1, which Vpip and Stat read
            // back.
            await BuildStats(new[] { VpipFilter() }, hands);
        }

        /// <summary>
        /// Imports the hands and builds their statistics with the filters given.
        /// </summary>
        internal async Task BuildStats(IEnumerable<Filter> filters, params string[] hands)
        {
            // The order matters: services are registered after import and before building, since
            // BuildUnbuiltHands takes its providers from Workflow.
            await ImportFiles(string.Join("\n\n\n", hands));
            RegisterStatisticsServices(filters);
            BuildUnbuiltHands();
        }

        /// <summary>
        /// Builds every hand the registered IUnbuiltHandsProvider returns; the observer is disposed
        /// when the build returns.
        /// </summary>
        internal static void BuildUnbuiltHands()
        {
            using (var observer = new BuildStatsWorkerObserver())
                ImportHelper.BuildStats(Workflow.Get<IUnbuiltHandsProvider>().GetUnbuiltHands(), CancellationToken.None, observer);
        }

        /// <summary>
        /// With no filters given the repository holds only the VPIP filter. The modules are
        /// initialised before the message sender and the filter repository are registered.
        /// </summary>
        internal static void RegisterStatisticsServices(IEnumerable<Filter> filters = null)
        {
            // The badges cache reads the badge repository once, when it is first created.
            if (Workflow.Get<Repository<Badge>>() == null)
                Workflow.RegisterInstance(new Repository<Badge>());
            new DatabaseModule().Initialize();
            new ImportModule().Initialize();
            Workflow.RegisterInstance<IEncryptedMessageSender>(new NoLicenceAnswers());
            var repository = new Repository<Filter>();
            foreach (var filter in filters ?? new[] { VpipFilter() })
                repository.AddObject(filter);
            Workflow.RegisterInstance(repository);
        }

        /// <summary>
        /// Four preflop rows: Call and Raise alone, then each of them after a Raise built with
        /// false; in each row the row's own action is built with true. Enumerable.Append leaves the
        /// original array unchanged.
        /// </summary>
        internal static Filter VpipFilter()
        {
            var vpip = new Filter { Id = 1, Name = "VPIP" };
            var preflop = new StreetFilterOptions { Street = Streets.Preflop };
            foreach (var villainRaises in new[] { false, true })
                foreach (var type in new[] { ActionTypes.Call, ActionTypes.Raise })
                    preflop.ActionRows.Add(new ActionRow { Actions = (villainRaises ? new[] { new ActionInFilter(ActionTypes.Raise, false) } : new ActionInFilter[0]).Append(new ActionInFilter(type, true)).ToList() });
            vpip.Streets.Add(preflop);
            return vpip;
        }

        /// <summary>
        /// The player's statistics of the filter in the first game type, which these hands fall in
        /// (cash no limit of the default game types); null when none were built.
        /// </summary>
        internal static StatData Stat(string nickname, int filterId) => new PsdCache().GetPsd(nickname.ToNicknameRoom(Rooms.PokerStars))?.GetStatDataFull(filterId, ConfigGameTypes.I.FirstGameType.Id);

        /// <summary>
        /// Filter id 1 is the id VpipFilter gives.
        /// </summary>
        static StatData Vpip(string nickname) => Stat(nickname, 1);

        [Fact]
        public async Task StatisticsAreBuiltFromTheImportedHandsAndCleared()
        {
            // Ann raises in all three hands, giving 3 cases of 3 chances; Cid only folds the big
            // blind, giving 0 of 3.
            await BuildStats(Hand(1001), Hand(1002), Hand(1003));

            Assert.Equal((3, 3), (Vpip("Ann").Cases, Vpip("Ann").Opportunities));
            Assert.Equal((0, 3), (Vpip("Cid").Cases, Vpip("Cid").Opportunities));
            Assert.Equal(3, DatabaseService.GetBuiltHandsCount());
            Assert.False(new UnbuiltHandsProvider().HasUnbuiltHands());
            Assert.Equal(3, new PlayersRepository().Reload());

            // Clearing drops the statistics and the built count, so all three hands are unbuilt
            // again.
            UnbuiltHandsProvider.ClearAllStatistics();

            Assert.Null(Vpip("Ann"));
            Assert.Equal(0, DatabaseService.GetBuiltHandsCount());
            Assert.True(new UnbuiltHandsProvider().HasUnbuiltHands());
        }

        /// <summary>
        /// Hand 1001 is built; 1002, with Cid renamed Dan, and 1003 at five times the stakes are
        /// only imported. Loading players counts only built hands, so Ann 1, Cid 1, Dan 0. After
        /// building, 1002 adds one for Ann and Dan and 1003 adds nothing: 2, 1, 1, both in the
        /// loaded repository and in one reloaded from the database.
        /// </summary>
        [Fact]
        public async Task TheStartLoadsTheStoredPlayersAndEachBuiltHandAddsToThem()
        {
            // Loading reports the most active players to telemetry, which sends nothing here.
            WpfTypesUnderMono.Install();
            Telemetric.Main.TelemetryConfiguration.DisableTelemetry = true;
            await BuildStats(Hand(1001));
            await ImportFiles(string.Join("\n\n\n", Hand(1002).Replace("Cid", "Dan"), Hand(1003, 5)));
            // The program starts again on the database.
            new DatabaseModule().Initialize();
            // LoadPlayers registers the PlayersRepository that the next line reads from Workflow.
            DatabaseModule.LoadPlayers();
            var players = Workflow.Get<PlayersRepository>();
            int Hands(PlayersRepository repository, string nickname) => repository.GetPlayer(nickname.ToNicknameRoom(Rooms.PokerStars))?.HandsCount ?? 0;
            Assert.Equal((1, 1, 0), (Hands(players, "Ann"), Hands(players, "Cid"), Hands(players, "Dan")));

            // The hand above the free limits builds nothing.
            BuildUnbuiltHands();

            var stored = new PlayersRepository();
            stored.Reload();
            Assert.Equal((2, 1, 1), (Hands(players, "Ann"), Hands(players, "Cid"), Hands(players, "Dan")));
            Assert.Equal((2, 1, 1), (Hands(stored, "Ann"), Hands(stored, "Cid"), Hands(stored, "Dan")));
        }

        [Fact]
        public async Task WithoutALicenceAHandAboveTheFreeLimitsBuildsNoStatistics()
        {
            // $0.25/$0.50 is above the free no-limit big blind of $0.25.
            await BuildStats(Hand(1001), Hand(1002, 5));

            // Only hand 1001 gives Ann a chance to play her hand; the larger-stakes hand is left
            // out.
            Assert.Equal(1, Vpip("Ann").Opportunities);
        }
    
        [Fact]
        public async Task ThePlayersListFiltersAndBadgesUseTheBuiltStatistics()
        {
            // Ava and Cy, not Ann and Cid: BadgesLoader keeps the first PsdCache of the process,
            // which may hold another test's Ann and Cid.
            string Renamed(string hand) => hand.Replace("Ann", "Ava").Replace("Cy", "Cy");
            // Two hands, so the winners filter's minimum of 2 hands can be met.
            await BuildStats(Renamed(Hand(1001)), Renamed(Hand(1002)));
            var players = new PlayersRepository();
            players.Reload();
            PlayerInListViewModel InList(string nickname) =>
                new PlayerInListViewModel(players.GetPlayer(nickname.ToNicknameRoom(Rooms.PokerStars)), Workflow.Get<PlayersBaseStatsRepository>().Get(nickname, Rooms.PokerStars), false);
            // Unbounded, so these criteria let every player through.
            var any = new Range(double.NegativeInfinity, double.PositiveInfinity);
            var winners = new PlayersCashFilter
            {
                HandsRange = new Range(2, double.PositiveInfinity), VpipRange = new Range(0, 100), PfrRange = new Range(0, 100),
                WonRange = new Range(0.01, double.PositiveInfinity), WonEvRange = any, WinRateRange = any,
                EvWinRateRange = any, WonFromHeroRange = any
            };

            // Ava has both hands and won in each, passing the hands and won ranges; Bob only
            // folded the small blind and lost it.
            Assert.True(InList("Ava").HitsFilter(winners));
            Assert.False(InList("Bob").HitsFilter(winners));
            // A null filter lets any player through.
            Assert.True(InList("Bob").HitsFilter((PlayersCashFilter)null));

            // Active when filter 1's cases are over half its chances.
            var loose = new Badge { Id = 9, Name = "Loose", StatisticalExpression = new StatisticalExpression("Cases(1) / Opps(1) * 100 > 50", new[] { 1, 1 }) };
            Workflow.Get<Repository<Badge>>().AddObject(loose);
            var badges = Workflow.Get<BadgesCache>();
            // Cleared after the badge is added and before it is asked.
            badges.Clear();
            // Ava raised in both hands: 2 / 2 × 100 = 100, above 50.
            Assert.True(badges.IsBadgeActive(loose.Id, "Ava".ToNicknameRoom(Rooms.PokerStars), ConfigGameTypes.I.FirstGameType.Id));
            Assert.False(badges.IsBadgeActive(loose.Id, "Cy".ToNicknameRoom(Rooms.PokerStars), ConfigGameTypes.I.FirstGameType.Id));
        }
    

        [Fact]
        public async Task RegularsAreToldByTheGameTypesStatsAColourMarkerOrTheHeroName()
        {
            // A colour-marker file for Cid, saved where PathsProvider places PlayerColorMarker
            // files, with IsReg false.
            var marker = Path.Combine(PathsProvider.GetAbsoluteDir<PlayerColorMarker>(), "Cid,PS" + PathsProvider.GetExtension<PlayerColorMarker>());
            Directory.CreateDirectory(Path.GetDirectoryName(marker));
            new SaveLoadObjectJson().SaveObject(marker, new PlayerColorMarker { Player = "Cid".ToNicknameRoom(Rooms.PokerStars), ColorMarker = new ColorMarker { IsReg = false } });
            ConfigHeronames.I.SetHeroname(Rooms.PokerStars, "Dan");
            try
            {
                await BuildStats(Hand(1001), Hand(1002));
                // Saving the game types drops the answers cached while the hands were built.
                ConfigGameTypes.I.Save();
                // VPIP between 0 and 50 counts as regular under this rule.
                var tight = new GameTypeOption { FishRegOption = { RegularStats = { VpipRange = new Range(0, 50) } } };
                var regs = Workflow.Get<IRegHelper>();

                // Ann's VPIP is 100, outside the tight range.
                Assert.False(regs.IsReg("Ann", Rooms.PokerStars, tight));
                // Another game type's rule is asked anew, not answered from the first.
                Assert.True(regs.IsReg("Ann", Rooms.PokerStars, new GameTypeOption()));
                // Bob only folded, VPIP 0, inside the range.
                Assert.True(regs.IsReg("Bob", Rooms.PokerStars, tight));
                // Cid's VPIP is also 0, but his marker says not regular.
                Assert.False(regs.IsReg("Cid", Rooms.PokerStars, tight));
                // Eve played no hand and has no marker.
                Assert.False(regs.IsReg("Eve", Rooms.PokerStars, tight));
                // Dan played no hand but is set as the hero name.
                Assert.True(regs.IsReg("Dan", Rooms.PokerStars, tight));
            }
            finally
            {
                // The hero name and the marker are process-wide or on disk, so they are removed
                // even when an assertion fails.
                ConfigHeronames.I.Heronames.Remove(Rooms.PokerStars);
                File.Delete(marker);
            }
        }

        /// <summary>
        /// Starts the auto-import worker on this test's database; the game numbers of the hands it
        /// publishes are added to the list.
        /// </summary>
        async Task<AutoImportWorker> StartAutoImport(List<long> autoImported)
        {
            // Creates the database, registers the services and subscribes to HandAutoImported
            // before the worker starts, so no published hand is missed.
            await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, this);
            RegisterStatisticsServices();
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(x => autoImported.Add(x.GameNumber));
            var worker = Workflow.Get<AutoImportWorker>();
            worker.Start();
            return worker;
        }

        /// <summary>
        /// Polls every 100 ms for at most 300 rounds, about 30 seconds, and returns quietly on
        /// timeout; the caller's assertion then reports the shortfall.
        /// </summary>
        static void WaitFor(List<long> autoImported, int count)
        {
            for (int i = 0; i < 300 && autoImported.Count < count; i++)
                Thread.Sleep(100);
        }

        [Fact]
        public async Task AutoImportImportsWhatIsWrittenIntoTheWatchedFoldersAndBuildsIt()
        {
            var folder = Path.Combine(configDir, "watched");
            var file = Path.Combine(folder, "Alpha.txt");
            Directory.CreateDirectory(folder);
            // The Dealt to line gives Ann hole cards, which is how she becomes the hero name
            // checked below.
            File.WriteAllText(file, Hand(1001).Replace("*** HOLE CARDS ***", "*** HOLE CARDS ***\nDealt to Ann [Ah Kh]"));
            ConfigAutoImport.I.AutoImportFolders.Add(folder);
            var autoImported = new List<long>();
            var worker = await StartAutoImport(autoImported);
            try
            {
                WaitFor(autoImported, 1);
                Assert.Equal(new long[] { 1001 }, autoImported);
                Assert.Equal((1, 1), (Vpip("Ann").Cases, Vpip("Ann").Opportunities));
                Assert.Equal("Ann", ConfigHeronames.I.GetHeroname(Rooms.PokerStars));

                // Appending to the watched file is enough for the worker to take the new hand.
                File.AppendAllText(file, "\n\n\n" + Hand(1002));
                WaitFor(autoImported, 2);
                Assert.Equal(new long[] { 1001, 1002 }, autoImported);
                Assert.Equal(2, DatabaseService.GetBuiltHandsCount());
            }
            finally
            {
                // Stopping the worker and clearing the process-wide settings runs even when an
                // assertion fails.
                worker.Stop();
                ConfigAutoImport.I.AutoImportFolders.Clear();
                ConfigHeronames.I.Heronames.Remove(Rooms.PokerStars);
            }
        }

        [Fact]
        public async Task AutoImportTakesTheHandsStoredInAnotherDatabaseAfterItsLastPass()
        {
            // A second database on the same server serves as the other tracker's database and is
            // dropped in the finally block.
            var side = databaseName + "_side";
            await DatabaseLoader.CreateDatabaseIfNotExists(side, Server, this);
            // Stored now, played on 2020/05/01.
            void StoreInSide(long gameNumber)
            {
                // Writes a row straight into the other database's hands table, bypassing this
                // program's import.
                using (var connection = ConnectionProvider.OpenConnection(Server, side))
                using (var command = new NpgsqlCommand("INSERT INTO hands (date_played, room_id, game_number, hh) VALUES (:date_played, :room_id, :game_number, :hh)", connection))
                {
                    command.Parameters.AddWithValue("date_played", new DateTime(2020, 5, 1, 12, 30, 45));
                    command.Parameters.AddWithValue("room_id", (short)Rooms.PokerStars);
                    command.Parameters.AddWithValue("game_number", gameNumber);
                    command.Parameters.AddWithValue("hh", Hand(gameNumber));
                    command.ExecuteNonQuery();
                }
            }
            StoreInSide(1001);
            ConfigAutoImport.I.SideServerConnection = Server;
            ConfigAutoImport.I.SideDatabaseName = side;
            // Reset after the connection and name are set and before import from it is enabled.
            ConfigAutoImport.I.ResetSideTrackerService();
            ConfigAutoImport.I.EnableImportFromSideTracker = true;
            var autoImported = new List<long>();
            var worker = await StartAutoImport(autoImported);
            try
            {
                WaitFor(autoImported, 1);
                // Stored only after the first hand arrived, so the worker must pick up rows added
                // after its earlier pass.
                StoreInSide(1002);
                WaitFor(autoImported, 2);
                Assert.Equal(new long[] { 1001, 1002 }, autoImported);
            }
            finally
            {
                worker.Stop();
                ConfigAutoImport.I.EnableImportFromSideTracker = false;
                ConfigAutoImport.I.ResetSideTrackerService();
                PgDatabaseHelper.DropDatabase(Server, side);
            }
        }

        [Fact]
        public async Task TheDatabaseDialogOffersThisProgramsDatabasesAndHandsAreImportedFromAnother()
        {
            await ImportFiles(Hand(1001), Hand(1002));
            var side = databaseName + "_side";
            try
            {
                // Offered for the current database, the dialog selects it and lists no postgres
                // database.
                var dialog = new DatabaseDialogViewModel(Server, databaseName, DatabaseTypes.H2N3, true, true, null);
                Assert.Equal(databaseName, dialog.SelectedDatabase);
                Assert.DoesNotContain("postgres", dialog.Databases);
                dialog.NewDatabaseName = side;
                // Creating through the dialog and then confirming returns the new database as the
                // result, already built.
                dialog.CreateDatabaseCommand.Execute(null);
                dialog.OkCommand.Execute(null);
                Assert.Equal(side, dialog.DialogResult.DatabaseName);
                Assert.True(DatabaseService.IsBuilt(dialog.DialogResult.ServerConnection, side));

                // The program now works on the new database and imports the hands of the first.
                ConnectionProvider.IConnectionProvider = ConfigDbServer.I.SetCustomServer(Server, side);
                // With the program on the new database, a dialog using DatabaseFilterImport offers
                // the first database but not the one in use.
                var offered = new DatabaseDialogViewModel(Server, null, DatabaseTypesHelper.AllDatabaseTypes, false, false, new DatabaseFilterImport()).Databases;
                Assert.Contains(databaseName, offered);
                Assert.DoesNotContain(side, offered);
                var observer = new LightImportObserver();
                // Reads every hand of the first database through its side-tracker service and
                // imports both.
                ImportHelper.ImportLightFromHh(SideTrackersHelper.GetSideTrackerService(Server, databaseName).GetAllHands(DateTime.MinValue), CancellationToken.None, observer, DateTime.MinValue);
                Assert.Equal(2, observer.HandsImportedCount);
                // The postgres database is not a supported source and makes the lookup throw
                // NotSupportedException.
                Assert.Throws<NotSupportedException>(() => SideTrackersHelper.GetSideTrackerService(Server, "postgres"));

                var wrongPassword = new DatabaseDialogViewModel(new ServerConnection { Host = Server.Host, Port = Server.Port, User = Server.User, Password = "wrong" }, null, DatabaseTypes.H2N3, false, false, null);
                // A failed connect leaves the database list empty and sets Error instead of
                // throwing.
                wrongPassword.ConnectCommand.Execute(null);
                Assert.Empty(wrongPassword.Databases);
                Assert.NotNull(wrongPassword.Error);
            }
            finally
            {
                PgDatabaseHelper.DropDatabase(Server, side);
            }
        }
    }
}
