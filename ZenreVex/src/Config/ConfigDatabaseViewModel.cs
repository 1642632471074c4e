/*
 * Shows the current database name and lets the user pick another database through the database
 * dialog. A change is applied by starting a separate SwitchDatabase.exe with the new connection
 * values as quoted arguments, then shutting this application down. The command is disabled while a
 * manual import runs, as reported by the ImportStateProvider passed in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;

namespace ZenreVex.Config
{
    public class ConfigDatabaseViewModel : ObservableObject
    {
        private string _databaseName;

        private ImportStateProvider _importStateProvider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigDatabaseViewModel(ImportStateProvider importStateProvider)
        {
            _importStateProvider = importStateProvider;
            DatabaseName = ConfigDbServer.I.DatabaseName;
        }

        public string DatabaseName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databaseName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _databaseName = value;
                RaisePropertyChanged(()=>DatabaseName);
            }
        }

        public ICommand ChangeDatabaseCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A new RelayCommand is built on every read of this property, and
                // CanChangeDatabase decides whether it is enabled.
                return new RelayCommand(OnChangeDatabaseClick, CanChangeDatabase);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnChangeDatabaseClick()
        {
            var databaseResult = Workflow.Get<IDatabaseDialogService>().ShowDialog(
                ConfigDbServer.I.ServerConnection, DatabaseTypes.H2N3, DatabaseName);

            // A null result is treated as a cancelled dialog. Otherwise a switch happens only if
            // the database name, host or port differ, so a change to the user or password alone
            // does nothing.
            if (databaseResult != null &&
                (databaseResult.DatabaseName != DatabaseName ||
                 databaseResult.ServerConnection.Host != ConfigDbServer.I.ServerConnection.Host ||
                 databaseResult.ServerConnection.Port != ConfigDbServer.I.ServerConnection.Port) )
            {
                System.Diagnostics.Process.Start("SwitchDatabase.exe",
                    string.Format("{0} {1} {2} {3} {4}",
                    QuoteArgument(databaseResult.ServerConnection.Host),
                    QuoteArgument(databaseResult.ServerConnection.Port),
                    QuoteArgument(databaseResult.ServerConnection.User),
                    QuoteArgument(databaseResult.ServerConnection.Password),
                    QuoteArgument(databaseResult.DatabaseName)));

                ApplicationHelper.ShutDown();
            }
        }

        private static string QuoteArgument(object value)
        {
            var text = Convert.ToString(value) ?? string.Empty;
            // Each quote becomes backslash-quote and the backslashes before it are doubled, so the
            // argument parser reads the quote literally. For example, a\"b becomes a\\\"b.
            text = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they don't escape the closing quote added next.
            // For example, C:\dir\ becomes "C:\dir\\".
            text = Regex.Replace(text, @"(\\+)$", @"$1$1");
            return "\"" + text + "\"";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanChangeDatabase()
        {
            return !_importStateProvider.IsManualImportRunning;
        }
    }
}
