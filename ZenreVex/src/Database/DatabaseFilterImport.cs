using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Hands are imported from another database, so the database the program works on is not
    /// offered.
    /// </summary>
    public class DatabaseFilterImport : IDatabaseFilter
    {
        public bool IsAllowed(ServerConnection serverConnection, string databaseName)
        {
            return !(databaseName == ConfigDbServer.I.DatabaseName && serverConnection.Host == ConfigDbServer.I.ServerConnection?.Host && serverConnection.Port == ConfigDbServer.I.ServerConnection.Port);
        }
    }
}
