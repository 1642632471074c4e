using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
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
        readonly string databaseName = "calsalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        readonly string configDir = Path.Combine(Path.GetTempPath(), "db-config-" + Guid.NewGuid().ToString("N"));
        readonly string previousConfigDir = SingleFileObject.ConfigDirectory;
        readonly List<string> statuses = new List<string>();

        static ServerConnection Server => new ServerConnection
        {
            Host = Environment.GetEnvironmentVariable("PGHOST"),
            Port = int.Parse(Environment.GetEnvironmentVariable("PGPORT") ?? "5432"),
            User = Environment.GetEnvironmentVariable("PGUSER"),
            Password = Environment.GetEnvironmentVariable("PGPASSWORD")
        };

        public DatabaseTests()
        {
            SingleFileObject.ConfigDirectory = configDir;
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I.SetCustomServer(Server, databaseName);
        }

        public void Dispose()
        {
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
            SingleFileObject.ConfigDirectory = previousConfigDir;
        }

        void ILoadStatusObserver.OnStatusChanged(string newStatus) => statuses.Add(newStatus);

        void ILoadStatusObserver.OnStartupDialogOpened() => throw new InvalidOperationException("No dialog is expected");

        void ILoadStatusObserver.OnStartupDialogClosed(bool success) => throw new InvalidOperationException("No dialog is expected");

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
            DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, 3);
            DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, 4);
            Assert.Equal(7, DatabaseService.GetBuiltHandsCount());
            Assert.Empty("select room_id, nickname, winnings_summary from player_pdi".ExecuteQuery(r => r.GetString(1)));
        }

        [Fact]
        public void LargeObjectsRoundTrip()
        {
            WpfTypesUnderMono.Install();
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

            Assert.False(PgDatabaseHelper.CanConnect(server));
        }

        static string Hand(long gameNumber) => $@"PokerStars Hand #{gameNumber}:  Hold'em No Limit ($0.05/$0.10 USD) - 2020/05/01 12:30:45
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Ann ($10 in chips)
Seat 2: Bob ($10 in chips)
Seat 3: Cid ($10 in chips)
Bob: posts small blind $0.05
Cid: posts big blind $0.10
*** HOLE CARDS ***
Ann: raises $0.20 to $0.30
Bob: folds
Cid: folds
Uncalled bet ($0.20) returned to Ann
Ann collected $0.25 from pot
*** SUMMARY ***
Total pot $0.25 | Rake $0
Seat 1: Ann (button) collected ($0.25)
Seat 2: Bob (small blind) folded before Flop
Seat 3: Cid (big blind) folded before Flop";

        async Task<LightImportObserver> ImportFiles(params string[] contents)
        {
            await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, this);
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());
            Directory.CreateDirectory(configDir);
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
            var observer = await ImportFiles(string.Join("\n\n\n", Hand(1001), Hand(1002), Hand(1003), Hand(1001)), "nothing a poker client wrote");

            Assert.Equal(3, observer.HandsImportedCount);
            Assert.Equal(1, observer.DuplicatesCount);
            Assert.Equal(2, observer.FilesProcessedCount);
            Assert.Equal(new long[] { 1001, 1002, 1003 }, "SELECT game_number FROM hands ORDER BY game_number".ExecuteQuery(r => r.GetInt64(0)));

            ImportHelper.ImportLightFromFiles(new[] { Path.Combine(configDir, "hands1.txt") }, CancellationToken.None, observer, DateTime.MinValue);
            Assert.Equal(1, observer.DuplicateFilesCount);
            Assert.Equal(3, "SELECT count(*) FROM hands".ExecuteInt());
        }

        [Fact]
        public async Task ImportedHandsAreExportedAsText()
        {
            await ImportFiles(string.Join("\n\n\n", Hand(1001), Hand(1002)));
            Workflow.RegisterInstance(new HandsSaveService());
            var ids = "SELECT hand_id FROM hands".ExecuteQuery(r => r.GetInt32(0));
            var exportDir = Path.Combine(configDir, "export");

            var result = await new ExportHandsHelper().ExportAsync(ids.ToHandsFromDatabase(false, false), exportDir, CancellationToken.None, null, true);

            Assert.Equal(2, result.HandsSaved);
            var text = File.ReadAllText(Directory.GetFiles(exportDir, "*.txt", SearchOption.AllDirectories).Single());
            Assert.Contains("PokerStars Hand #1001:", text);
            Assert.Contains("PokerStars Hand #1002:", text);
        }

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
        }
    }
}
