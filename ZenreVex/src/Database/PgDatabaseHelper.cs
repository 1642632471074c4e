using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Npgsql;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Server-level work (whether a database exists, creating and dropping one, the server's
    /// version) and protobuf-serialized objects kept as PostgreSQL large objects.
    /// </summary>
    public static class PgDatabaseHelper
    {
        /// <summary>
        /// The database every PostgreSQL server has; server-level commands connect to it.
        /// </summary>
        private const string MaintenanceDatabase = "postgres";

        public static bool DatabaseExists(string databaseName, ServerConnection serverConnection)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, MaintenanceDatabase))
            using (var command = new NpgsqlCommand("SELECT EXISTS (SELECT 1 FROM pg_database WHERE datname = :name)", connection))
            {
                command.Parameters.AddWithValue("name", databaseName);
                return (bool)command.ExecuteScalar();
            }
        }

        public static List<string> GetDatabases(ServerConnection serverConnection)
        {
            var databases = new List<string>();
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, MaintenanceDatabase))
            using (var command = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datallowconn AND NOT datistemplate ORDER BY datname", connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    databases.Add(reader.GetString(0));
            }

            return databases;
        }

        /// <summary>
        /// An empty UTF-8 database; the tables are made by DatabaseService.
        /// </summary>
        public static void CreateDatabase(ServerConnection serverConnection, string databaseName)
        {
            // A database name cannot be a parameter, so it goes in as a quoted identifier.
            ExecuteOnServer(serverConnection, $"CREATE DATABASE {QuoteIdentifier(databaseName)} ENCODING 'UTF8' TEMPLATE template0");
        }

        public static void DropDatabase(ServerConnection serverConnection, string databaseName)
        {
            // Idle pooled connections to the database would keep the server from dropping it.
            using (var pooled = new NpgsqlConnection(ConnectionProvider.GetConnectionString(serverConnection, databaseName)))
            {
                NpgsqlConnection.ClearPool(pooled);
            }

            ExecuteOnServer(serverConnection, $"DROP DATABASE IF EXISTS {QuoteIdentifier(databaseName)}");
        }

        /// <summary>
        /// True when the server accepts a connection with these settings; the reason of a failure
        /// is logged.
        /// </summary>
        public static bool CanConnect(ServerConnection serverConnection)
        {
            if (serverConnection == null)
                return false;

            try
            {
                using (ConnectionProvider.OpenConnection(serverConnection, MaintenanceDatabase))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogSessions.Database.LogException($"Can't connect to {serverConnection.Host}:{serverConnection.Port}", e);
                return false;
            }
        }

        /// <summary>
        /// The version of the server the current database is on, e.g. "15.8".
        /// </summary>
        public static string GetVersion()
        {
            using (var connection = ConnectionProvider.OpenConnection())
            {
                return connection.ServerVersion;
            }
        }

        /// <summary>
        /// Writes the object into a new large object of the current database and returns its id.
        /// </summary>
        public static uint SerializeLargeObect<T>(T obj)
        {
            var bytes = ProtoHelper.SerializeToBytes(obj);

            using (var connection = ConnectionProvider.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                var manager = new NpgsqlLargeObjectManager(connection);
                var oid = manager.Create();

                using (var stream = manager.OpenReadWrite(oid))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                transaction.Commit();
                return oid;
            }
        }

        public static T DeserializeLargeObject<T>(uint oid)
        {
            using (var connection = ConnectionProvider.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            using (var memory = new MemoryStream())
            {
                using (var stream = new NpgsqlLargeObjectManager(connection).OpenRead(oid))
                {
                    stream.CopyTo(memory, 1 << 20);
                }

                transaction.Commit();
                return ProtoHelper.Deserialize<T>(memory.ToArray());
            }
        }

        public static void DeleteLargeObject(uint oid)
        {
            using (var connection = ConnectionProvider.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                new NpgsqlLargeObjectManager(connection).Unlink(oid);
                transaction.Commit();
            }
        }

        private static void ExecuteOnServer(ServerConnection serverConnection, string sql)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, MaintenanceDatabase))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static string QuoteIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A database name is required", nameof(name));

            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
