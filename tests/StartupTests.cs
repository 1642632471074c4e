/*
 * Runs the program's start-up steps that need no WPF type against a real PostgreSQL server and a
 * licence server started in the same process. The test class is its own load-status and connection
 * observer, so every status text and every "lost" or "reconnected" event lands in one ordered list
 * that the tests inspect. Each test instance gets its own database name, config folder and port
 * from the field initializers. The constructor points the global config directory and the licence
 * port at them, and Dispose puts the saved globals back, clears the static licence answers and
 * drops the database if one was made. Most tests call StartServer first, but the retry test starts
 * it only after the client has reported a lost connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.RangeResearch;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// The start of the program as far as it loads no WPF type, against the PostgreSQL server of
    /// .ci/run and the licence server stand-in (stubs/LicenseServer).
    /// </summary>
    public class StartupTests : IDisposable, ILoadStatusObserver
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, and the first 12 make each run's
        /// database name unique, so runs do not share a database.
        /// </summary>
        readonly string databaseName = "calsalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        /// <summary>
        /// The folder is only named here; the tests that write into it create it themselves.
        /// </summary>
        readonly string configDir = Path.Combine(Path.GetTempPath(), "startup-config-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved before the constructor changes it, so Dispose can restore the global config
        /// directory for later tests.
        /// </summary>
        readonly string previousConfigDir = SingleFileObject.ConfigDirectory;
        readonly string previousDir = Environment.CurrentDirectory;
        /// <summary>
        /// Field initializers run before the constructor, so the port is fixed before the
        /// constructor hands it to ConfigLicense and before StartServer or a client uses it.
        /// </summary>
        readonly int port = FreePort();
        /// <summary>
        /// The retry test compares this list as an exact sequence, so any extra status or
        /// connection callback would fail it.
        /// </summary>
        readonly List<string> events = new List<string>();
        // BadgesCache keeps the badge repository it first finds, so the modules' new one is
        // taken back out for the tests that follow.
        readonly Repository<Badge> previousBadges = Workflow.Get<Repository<Badge>>();
        /// <summary>
        /// Stays null in tests that never call StartServer, which is why Dispose stops it with ?.
        /// only when it is set.
        /// </summary>
        LicenseServer.Program server;

        /// <summary>
        /// xUnit makes a new instance for each test, so these global settings are applied again
        /// before every test and undone by Dispose after it.
        /// </summary>
        public StartupTests()
        {
            // The modules meet WPF types; a failed load of them would stay failed for later tests.
            WpfTypesUnderMono.Install();
            SingleFileObject.ConfigDirectory = configDir;
            ConfigLicense.I.ServerPort = port;
        }

        public void Dispose()
        {
            // The server is stopped first, before the globals it was started with are reset.
            server?.Stop();
            Workflow.RegisterInstance(previousBadges);
            // These answers are static, so clearing them keeps one test's licence results from
            // reaching the next.
            LicenseProvider.LicenseInfoAnswer = null;
            LicenseProvider.TrialInfoAnswer = null;
            LicenseProvider.Decryptor = null;
            PokerMasterLicenseProvider.PokerMasterLicenseAnswer = null;
            // Only the first test and the bundled-server test make this database, so the existence
            // check keeps the other tests from failing here.
            if (PgDatabaseHelper.DatabaseExists(databaseName, DatabaseTests.Server))
                PgDatabaseHelper.DropDatabase(DatabaseTests.Server, databaseName);
            SingleFileObject.ConfigDirectory = previousConfigDir;
            Environment.CurrentDirectory = previousDir;
        }

        static int FreePort()
        {
            // Port 0 lets the operating system pick an unused port, which is read back from the
            // bound endpoint and then released for the licence server to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The assignment inside the expression keeps the instance in the field, so Dispose can
        /// stop it.
        /// </summary>
        void StartServer() => (server = new LicenseServer.Program(port)).Start();

        void ILoadStatusObserver.OnStatusChanged(string newStatus) => events.Add(newStatus);

        /// <summary>
        /// Throwing makes the test fail if start-up ever decides it must show a dialog.
        /// </summary>
        void ILoadStatusObserver.OnStartupDialogOpened() => throw new InvalidOperationException("No dialog is expected");

        void ILoadStatusObserver.OnStartupDialogClosed(bool success) => throw new InvalidOperationException("No dialog is expected");

        /// <summary>
        /// Called when the client cannot reach the licence server; the retry test waits for this
        /// entry.
        /// </summary>
        void IConnectionObserver.OnConnectionLost() => events.Add("lost");

        void IConnectionObserver.OnReconnected() => events.Add("reconnected");

        [Fact]
        public async Task TheStartBuildsTheDatabaseRegistersTheModulesAndIsRefusedALicence()
        {
            StartServer();
            // Points the database config at the test server and this test's own database name.
            ConfigDbServer.I.SetCustomServer(DatabaseTests.Server, databaseName);

            // Loader's database steps; on a custom server the database is made as the start-up
            // dialog makes it.
            await DatabaseLoader.LoadAsync(this);
            // Creates the database the same way the start-up dialog would on a custom server.
            await DatabaseLoader.CreateDatabaseIfNotExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection, this);
            // Set only after the database exists, so the schema update that follows connects
            // through this config.
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            // The update runs on a thread-pool task and is awaited, so the build check below sees
            // the finished schema.
            await Task.Factory.StartNew(DatabaseService.UpdateDatabase);
            Assert.True(DatabaseService.IsBuilt(DatabaseTests.Server, databaseName));

            // ZenreVexModule.Initialize's modules that load no WPF type (DatabaseTests registers
            // the database and import modules). The model's saves its default profiles in the
            // working folder.
            Directory.CreateDirectory(configDir);
            // Dispose restores the working folder, so the profiles written here stay inside the
            // temporary folder.
            Environment.CurrentDirectory = configDir;
            new ModelModule().Initialize();
            new LicenseModule().Initialize();
            PacksProvider.CheckUserPacksIds();
            new RangeResearchModule().Init();
            Workflow.RegisterInstance<IMarkedHandsProvider>(new MarkedHandsProvider().Load());
            Assert.NotNull(Workflow.Get<Repository<Filter>>());
            Assert.NotNull(Workflow.Get<Factory<ExpressionStat>>());
            Assert.NotNull(Workflow.Get<IRangeResearchDbService>());
            Assert.NotNull(Workflow.Get<IMarkedHandsProvider>());
            Assert.NotNull(PacksProvider.UsedPacksIds);

            // Loader's licence server steps.
            var messageSender = Workflow.Get<EncryptedMessageSender>();
            // One instance is registered under both the concrete type and the interface, so both
            // lookups share the same connection and key.
            Assert.Same(messageSender, Workflow.Get<IEncryptedMessageSender>());
            // The key is requested before any request is sent; the retry test shows that Decryptor
            // is set once this call completes.
            await messageSender.RequestKeyUntilConnectedAsync(this);
            VersionInfo versionInfo = await messageSender.RequestUntilConnectedAsync(new VersionInfoRequest { CurrentClientVersion = VersionProvider.VersionString }, this);
            // The server must report this client's own version as current, neither unsupported nor
            // a required update.
            Assert.False(versionInfo.IsUnsupported || versionInfo.IsRequired);
            Assert.Equal(VersionProvider.VersionString, versionInfo.CurrentVersion);

            // Stored in the static provider as the program would store them; Dispose clears all
            // three.
            LicenseProvider.LicenseInfoAnswer = await messageSender.RequestUntilConnectedAsync(new LicenseInfoRequest(), this);
            LicenseProvider.TrialInfoAnswer = await messageSender.RequestUntilConnectedAsync(new TrialInfoRequest(), this);
            LicenseProvider.Decryptor = messageSender.Decryptor;
            // Both answers are decrypted with the key from the exchange, and neither a
            // subscription nor a trial is active.
            Assert.False(LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).IsActive);
            Assert.False(LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
            // Nothing in the whole run lost the connection.
            Assert.DoesNotContain("lost", events);
        }

        [Fact]
        public async Task WithTheRefusedPokerMasterLicenceOnlyTournamentHandsGetAHud()
        {
            StartServer();
            // A client built directly, with a fresh random id, so it depends on no module
            // registration.
            var messageSender = new EncryptedMessageSender("127.0.0.1", port, Guid.NewGuid().ToString(), "machine");
            await messageSender.RequestKeyUntilConnectedAsync(this);
            var answer = await messageSender.RequestUntilConnectedAsync(new PokerMasterLicenseRequest(), this);
            // The subscription and the trial are both decrypted from the same answer with this
            // client's key.
            var licence = answer.PokerMasterSubscriptionInfo(messageSender.Decryptor);
            var trial = answer.TrialInfo(messageSender.Decryptor);

            var tournamentHand = LiveHands.Make("AhAd");
            // The two hands are the same except for this tournament flag, so it alone decides the
            // two asserts below.
            tournamentHand.StartHandLive.IsTourney = true;
            var cashHand = LiveHands.Make("AhAd");

            Assert.True(PokerMasterLicenseProvider.IsHudAllowed(tournamentHand, licence, trial));
            Assert.False(PokerMasterLicenseProvider.IsHudAllowed(cashHand, licence, trial));
        }

        [Fact]
        public async Task TheClientRetriesUntilTheStandInAnswers()
        {
            // No server is listening on the port yet, so the key exchange cannot connect.
            var messageSender = new EncryptedMessageSender("127.0.0.1", port, null, "machine");
            // Started but not awaited, so the test can watch it keep retrying in the background.
            Task keyExchange = messageSender.RequestKeyUntilConnectedAsync(this);
            // Polls every 50 ms until the client reports its first failed connection.
            while (!events.Contains("lost"))
                await Task.Delay(50);
            // The exchange is still waiting after the failure instead of ending with an error.
            Assert.False(keyExchange.IsCompleted);

            StartServer();
            await keyExchange;

            // Exactly one loss and then one reconnection, with no status text in between.
            Assert.Equal(new[] { "lost", "reconnected" }, events);
            Assert.NotNull(messageSender.Decryptor);
        }

        [Fact]
        public void ComponentLoadStartsTheBundledServerAndConnectsToIt()
        {
            // A stand-in pg_ctl for the bundled server's: it is not running, and starting it
            // succeeds; the server is this machine's.
            var bin = Path.Combine(configDir, "pgsql", "bin");
            Directory.CreateDirectory(bin);
            // The script appends its arguments to a "calls" file next to itself and succeeds only
            // when its first argument is "start".
            File.WriteAllText(Path.Combine(bin, "pg_ctl"), "#!/bin/sh\necho \"$@\" >> \"$(dirname \"$0\")/calls\"\n[ \"$1\" = start ]\n");
            // Marks the script as executable so the loader can run it.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "pg_ctl")).WaitForExit();
            PgBundledServerHelper.PgsqlBinDirectory = bin;
            var config = ConfigDbServer.I;
            config.IsUsingCustomServer = false;
            // The bundled settings reuse the test server's port and credentials, so "starting" the
            // bundled server leads to the real test server.
            config.BundledServerPort = DatabaseTests.Server.Port;
            config.BundledServerUser = DatabaseTests.Server.User;
            config.BundledServerPassword = DatabaseTests.Server.Password;
            config.BundledServerDatabaseName = databaseName;
            // Saving and then loading again sends the settings through the config file in the
            // temporary folder.
            config.Save();
            config.Load();
            // The database is made beforehand so that the load only has to connect to it.
            PgDatabaseHelper.CreateDatabase(config.ServerConnection, databaseName);
            // Cleared so that the query below can only succeed through the provider that
            // ComponentLoad sets.
            ConnectionProvider.IConnectionProvider = null;
            // The start logs the program's version, read from the program in the working folder.
            File.WriteAllText(Path.Combine(configDir, "CalsaLia.exe"), "");
            Environment.CurrentDirectory = configDir;
            try
            {
                Loader.ComponentLoad();
            }
            catch (TypeLoadException) when (Type.GetType("Mono.Runtime") != null)
            {
                // The modules it initializes last load WPF types, which Mono does not have.
            }

            // Exactly one recorded call was a start, and it passed the configured port.
            Assert.Contains($"-p {DatabaseTests.Server.Port}", File.ReadAllLines(Path.Combine(bin, "calls")).Single(x => x.StartsWith("start ")));
            // Runs through the connection set up by the load and proves it reaches this test's
            // database.
            Assert.Equal(databaseName, "SELECT current_database()".ExecuteQuery(r => r.GetString(0)).Single());
            // The bundled connection names the server "localhost": its pool is not the one Dispose clears.
            Npgsql.NpgsqlConnection.ClearAllPools();
        }
    }
}
