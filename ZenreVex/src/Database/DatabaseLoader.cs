using System;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Telemetry;

namespace ZenreVex.Database
{
    /// <summary>
    /// The database steps of start-up: reaching the server, and making the program's database on
    /// it.
    /// </summary>
    public static class DatabaseLoader
    {
        /// <summary>
        /// Starts the bundled server when it is used and stopped, then makes sure the server
        /// answers. While it does not, the database dialog lets the user pick a server, which is
        /// saved as the custom server; cancelling it shuts the program down and throws
        /// OperationCanceledException.
        /// </summary>
        public static async Task LoadAsync(ILoadStatusObserver observer)
        {
            var config = ConfigDbServer.I;

            if (!config.IsUsingCustomServer && config.BundledServerConnection != null)
            {
                await Task.Run(() => StartBundledServer(config));
            }

            while (!await Task.Run(() => PgDatabaseHelper.CanConnect(config.ServerConnection)))
            {
                Telemetric.Main?.TrackEvent(TeleEvents.ConnectionToDbFailedOnStartUp);

                observer.OnStartupDialogOpened();

                DatabaseDialogResult result = null;
                try
                {
                    result = Workflow.Get<IDatabaseDialogService>().ShowDialog(config.ServerConnection ?? new ServerConnection(), DatabaseTypes.H2N3, config.DatabaseName, isStartupDialog: true, allowCreateDatabse: true);
                }
                catch (Exception e)
                {
                    LogSessions.Database.LogException("Startup database dialog failed", e);
                }

                var success = result?.ServerConnection != null && !string.IsNullOrWhiteSpace(result.DatabaseName);

                observer.OnStartupDialogClosed(success);

                if (!success)
                {
                    Telemetric.Main?.TrackEvent(TeleEvents.StartupDbDialogFailed);
                    ApplicationHelper.ShutDown();
                    throw new OperationCanceledException("No database server was chosen");
                }

                config.SetCustomServer(result.ServerConnection, result.DatabaseName).Save();
            }
        }

        /// <summary>
        /// Makes the database with all its tables when the server has no database of that name.
        /// </summary>
        public static async Task CreateDatabaseIfNotExists(string databaseName, ServerConnection serverConnection, ILoadStatusObserver observer)
        {
            if (await Task.Run(() => PgDatabaseHelper.DatabaseExists(databaseName, serverConnection)))
                return;

            observer.OnStatusChanged("Creating database...");

            await Task.Run(() =>
            {
                LogSessions.Database.LogMessage($"Creating database {databaseName}");
                PgDatabaseHelper.CreateDatabase(serverConnection, databaseName);
                DatabaseService.UpdateDatabase(serverConnection, databaseName);
            });
        }

        private static void StartBundledServer(ConfigDbServer config)
        {
            try
            {
                if (!PgBundledServerHelper.IsServerActive(config.DataDirectory, LogSessions.Database))
                {
                    PgBundledServerHelper.StartServer(config.DataDirectory, config.BundledServerConnection.Port);
                }
            }
            catch (Exception e)
            {
                // The connection check that follows opens the database dialog.
                LogSessions.Database.LogException("Can't start the bundled server", e);
            }
        }
    }
}
