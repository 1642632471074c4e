using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Where the database is: the server and the name of the database on it.
    /// </summary>
    public interface IConnectionProvider
    {
        ServerConnection ServerConnection { get; }

        string DatabaseName { get; }
    }
}
