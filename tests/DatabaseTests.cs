using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Common;
using ZenreVex;
using ZenreVex.Database;
using ZenreVex.Model;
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

        public void OnStatusChanged(string newStatus) => statuses.Add(newStatus);

        public void OnStartupDialogOpened() => throw new InvalidOperationException("No dialog is expected");

        public void OnStartupDialogClosed(bool success) => throw new InvalidOperationException("No dialog is expected");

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
    }
}
