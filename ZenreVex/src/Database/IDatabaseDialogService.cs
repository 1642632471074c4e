using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Lets the user pick a server and a database of one of the allowed types on it.
    /// </summary>
    public interface IDatabaseDialogService
    {
        /// <summary>
        /// Opens the dialog on the given connection with selectedDatabase chosen. Returns null
        /// when the dialog is cancelled or closed.
        /// </summary>
        DatabaseDialogResult ShowDialog(ServerConnection initialServerConnection, DatabaseTypes allowedDatabaseTypes, string selectedDatabase, bool isStartupDialog = false, bool allowCreateDatabse = false, IDatabaseFilter iDatabaseFilter = null);
    }
}
