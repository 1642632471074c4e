using System;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Hands out open connections to the database that IConnectionProvider names. The program sets
    /// IConnectionProvider once at start-up (ConfigDbServer.I), before any query runs.
    /// </summary>
    public static class ConnectionProvider
    {
        public static IConnectionProvider IConnectionProvider { get; set; }

        /// <summary>
        /// An open connection to the current database; the caller disposes it, which returns it to
        /// Npgsql's pool.
        /// </summary>
        public static NpgsqlConnection OpenConnection()
        {
            var provider = IConnectionProvider ?? throw new InvalidOperationException("ConnectionProvider.IConnectionProvider is not set");

            return OpenConnection(provider.ServerConnection, provider.DatabaseName);
        }

        public static NpgsqlConnection OpenConnection(ServerConnection serverConnection, string databaseName)
        {
            var connection = new NpgsqlConnection(GetConnectionString(serverConnection, databaseName));
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }

            return connection;
        }

        /// <summary>
        /// A port of 0 or less leaves Npgsql's default port in place.
        /// </summary>
        public static string GetConnectionString(ServerConnection serverConnection, string databaseName)
        {
            if (serverConnection == null)
                throw new ArgumentNullException(nameof(serverConnection));

            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = serverConnection.Host,
                Username = serverConnection.User,
                Password = serverConnection.Password,
                Database = databaseName
            };

            if (serverConnection.Port > 0)
                builder.Port = serverConnection.Port;

            return builder.ConnectionString;
        }
    }
}
