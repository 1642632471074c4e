/*
 * Backs the database dialog: it holds the server fields the user edits, lists the databases on
 * that server, and lets the user pick one or create a new one. Every command reads the four server
 * fields through ServerConnection, so edits take effect at the next connect, create or OK. Connect
 * fills Databases with the names that pass the optional filter and whose type is among the allowed
 * ones, and sets or clears Error. OK stores the chosen server and database in DialogResult and
 * then raises DialogSuccess, while cancel raises only DialogCanceled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The database dialog: a server, the databases on it of the allowed types that the filter
    /// lets through, and a new database made there when the caller allows it.
    /// </summary>
    public class DatabaseDialogViewModel : ObservableObject
    {
        private readonly DatabaseTypes allowedDatabaseTypes;
        private readonly IDatabaseFilter databaseFilter;
        private List<string> databases = new List<string>();
        private string selectedDatabase;
        private string newDatabaseName;
        private string error;

        public DatabaseDialogViewModel(ServerConnection serverConnection, string selectedDatabase, DatabaseTypes allowedDatabaseTypes, bool allowCreateDatabase, bool isStartupDialog, IDatabaseFilter databaseFilter)
        {
            this.allowedDatabaseTypes = allowedDatabaseTypes;
            this.databaseFilter = databaseFilter;
            AllowCreateDatabase = allowCreateDatabase;
            Host = serverConnection.Host;
            Port = serverConnection.Port;
            User = serverConnection.User;
            Password = serverConnection.Password;

            ConnectCommand = new RelayCommand(Connect);
            CreateDatabaseCommand = new RelayCommand(CreateDatabase, () => AllowCreateDatabase && !string.IsNullOrWhiteSpace(NewDatabaseName));
            OkCommand = new RelayCommand(Ok, () => SelectedDatabase != null);
            CancelCommand = new RelayCommand(() => DialogCanceled?.Invoke());

            // The server fields must be set above first, since CanConnect reads them through
            // ServerConnection; a server that does not answer leaves the list empty and nothing
            // selected.
            if (PgDatabaseHelper.CanConnect(ServerConnection))
            {
                Connect();
                // The passed-in database stays selected only when it is in the filtered list;
                // otherwise OK stays disabled until the user picks one.
                SelectedDatabase = Databases.Contains(selectedDatabase) ? selectedDatabase : null;
            }
        }

        public event Action DialogSuccess;

        public event Action DialogCanceled;

        public string Host { get; set; }

        public int Port { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public bool AllowCreateDatabase { get; }

        public List<string> Databases
        {
            get => databases;
            set
            {
                databases = value;
                RaisePropertyChanged(nameof(Databases));
            }
        }

        public string SelectedDatabase
        {
            get => selectedDatabase;
            set
            {
                selectedDatabase = value;
                RaisePropertyChanged(nameof(SelectedDatabase));
            }
        }

        public string NewDatabaseName
        {
            get => newDatabaseName;
            set
            {
                newDatabaseName = value;
                RaisePropertyChanged(nameof(NewDatabaseName));
            }
        }

        /// <summary>
        /// Why the server or the new database could not be reached; null when all went well.
        /// </summary>
        public string Error
        {
            get => error;
            set
            {
                error = value;
                RaisePropertyChanged(nameof(Error));
            }
        }

        public DatabaseDialogResult DialogResult { get; private set; }

        public ServerConnection ServerConnection => new ServerConnection { Host = Host, Port = Port, User = User, Password = Password };

        public ICommand ConnectCommand { get; }

        public ICommand CreateDatabaseCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void Connect()
        {
            // One snapshot serves the listing, the filter and the type checks, so all of them see
            // the same server.
            var serverConnection = ServerConnection;
            try
            {
                // A null filter lets every name through. GetDatabaseType gives null for a database
                // this program did not build, so the pattern fails and the name is dropped;
                // otherwise its flag is tested against the allowed set, e.g. H2N3 (1) against
                // H2N3|PT4 (9) gives 1, so it is kept. Each name that passes the filter opens its
                // own connection for the type check.
                Databases = PgDatabaseHelper.GetDatabases(serverConnection)
                    .Where(x => databaseFilter?.IsAllowed(serverConnection, x) != false && DatabaseTypesHelper.GetDatabaseType(serverConnection, x) is DatabaseTypes type && (type & allowedDatabaseTypes) != 0)
                    .ToList();
                Error = null;
            }
            catch (Exception e)
            {
                LogSessions.Database.LogException($"Can't list the databases of {Host}:{Port}", e);
                // On failure the old list is dropped, so no database of an unreachable server can
                // still be picked.
                Databases = new List<string>();
                Error = e.Message;
            }
        }

        private void CreateDatabase()
        {
            var serverConnection = ServerConnection;
            try
            {
                // The database is made and then given its tables; if either step throws, the name
                // stays in the box so the user can retry.
                PgDatabaseHelper.CreateDatabase(serverConnection, NewDatabaseName);
                DatabaseService.UpdateDatabase(serverConnection, NewDatabaseName);
            }
            catch (Exception e)
            {
                LogSessions.Database.LogException($"Can't create database {NewDatabaseName}", e);
                Error = e.Message;
                return;
            }

            // The list is read again so the new database shows up, then it is selected and the box
            // is cleared.
            Connect();
            SelectedDatabase = NewDatabaseName;
            NewDatabaseName = null;
        }

        private void Ok()
        {
            DialogResult = new DatabaseDialogResult { ServerConnection = ServerConnection, DatabaseName = SelectedDatabase };
            // DialogResult is set before the event so its handlers can read it.
            DialogSuccess?.Invoke();
        }
    }
}
