using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Which databases of a server the database dialog offers.
    /// </summary>
    public interface IDatabaseFilter
    {
        bool IsAllowed(ServerConnection serverConnection, string databaseName);
    }
}
