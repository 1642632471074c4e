using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The server and the database on it that the user picked in the database dialog.
    /// </summary>
    public class DatabaseDialogResult
    {
        public ServerConnection ServerConnection;

        public string DatabaseName;
    }
}
