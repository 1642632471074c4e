using System;
using System.Globalization;
using System.Linq;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Builds and updates the tables of the program's database (DatabaseSchema) and keeps the
    /// database's own counters, dates and flags in its key_values table.
    /// </summary>
    public static class DatabaseService
    {
        public const string BuiltHandsCountKey = "built_hands_count";

        private const string SchemaVersionKey = "schema_version";
        private const string MinDatePlayedKey = "min_date_played";
        private const string MaxDatePlayedKey = "max_date_played";
        private const string IsPlayersPdiConsistentKey = "is_players_pdi_consistent";
        private const string IsHandHistoryConsistentKey = "is_hand_history_consistent";

        /// <summary>
        /// Held for the length of an update, so two programs never build the same database at once.
        /// </summary>
        private const long UpdateLockKey = 0x5A56_4442;

        /// <summary>
        /// False once an import of hand histories has begun and not yet been saved; true for a new
        /// database.
        /// </summary>
        public static bool IsHandHistoryConstistent
        {
            get => GetBool(IsHandHistoryConsistentKey);
            set => SetValue(IsHandHistoryConsistentKey, value.ToString());
        }

        /// <summary>
        /// False while the players' statistics being built are not all saved; true for a new
        /// database.
        /// </summary>
        public static bool IsPlayersPdiConsistent
        {
            get => GetBool(IsPlayersPdiConsistentKey);
            set => SetValue(IsPlayersPdiConsistentKey, value.ToString());
        }

        /// <summary>
        /// The date of the earliest hand imported; DateTime.MaxValue before any.
        /// </summary>
        public static DateTime MinDatePlayed
        {
            get => GetDate(MinDatePlayedKey, DateTime.MaxValue);
            set => SetValue(MinDatePlayedKey, value.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The date of the latest hand imported; DateTime.MinValue before any.
        /// </summary>
        public static DateTime MaxDatePlayed
        {
            get => GetDate(MaxDatePlayedKey, DateTime.MinValue);
            set => SetValue(MaxDatePlayedKey, value.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// True when the database has been given its tables. A database left half-made is not
        /// built: its tables and schema version are written in one transaction.
        /// </summary>
        public static bool IsBuilt(ServerConnection serverConnection, string databaseName)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            {
                return GetSchemaVersion(connection) > 0;
            }
        }

        /// <summary>
        /// Brings the current database to the latest schema.
        /// </summary>
        public static void UpdateDatabase()
        {
            using (var connection = ConnectionProvider.OpenConnection())
            {
                UpdateDatabase(connection);
            }
        }

        public static void UpdateDatabase(ServerConnection serverConnection, string databaseName)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            {
                UpdateDatabase(connection);
            }
        }

        public static long GetBuiltHandsCount()
        {
            var value = GetValue(BuiltHandsCountKey);

            return value == null ? 0 : long.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds to a counter in one statement, so increments from several threads are not lost. A
        /// missing counter starts at 0.
        /// </summary>
        public static void IncrementValue(string key, long increment)
        {
            QueryExtensions.ExecuteNonQuery(
                "INSERT INTO key_values (key, value) VALUES (:key, CAST(:increment AS text)) " +
                "ON CONFLICT (key) DO UPDATE SET value = CAST(CAST(key_values.value AS bigint) + :increment AS text)",
                new NpgsqlParameter("key", NpgsqlDbType.Text) { Value = key },
                new NpgsqlParameter("increment", NpgsqlDbType.Bigint) { Value = increment });
        }

        /// <summary>
        /// True when no hand history and no tournament summary has been imported.
        /// </summary>
        public static bool IsDatabaseEmpty()
        {
            return QueryExtensions.ExecuteInt("SELECT 1 WHERE EXISTS (SELECT 1 FROM hands) OR EXISTS (SELECT 1 FROM tournament_summaries)") == 0;
        }

        private static void UpdateDatabase(NpgsqlConnection connection)
        {
            using (var transaction = connection.BeginTransaction())
            {
                Execute(connection, "SELECT pg_advisory_xact_lock(:key)", new NpgsqlParameter("key", NpgsqlDbType.Bigint) { Value = UpdateLockKey });
                Execute(connection, DatabaseSchema.KeyValuesTable);

                var version = GetSchemaVersion(connection);

                if (version > DatabaseSchema.Versions.Length)
                {
                    // Made by a later version of the program: its tables are left as they are.
                    LogSessions.Database.LogWarning($"Database schema version {version} is newer than {DatabaseSchema.Versions.Length}");
                    return;
                }

                if (version == DatabaseSchema.Versions.Length)
                    return;

                LogSessions.Database.LogMessage($"Updating database schema from version {version} to {DatabaseSchema.Versions.Length}");

                foreach (var sql in DatabaseSchema.Versions.Skip(version))
                {
                    Execute(connection, sql);
                }

                SetValue(connection, SchemaVersionKey, DatabaseSchema.Versions.Length.ToString(CultureInfo.InvariantCulture));

                transaction.Commit();
            }
        }

        /// <summary>
        /// 0 for a database without the key_values table or without a version in it.
        /// </summary>
        private static int GetSchemaVersion(NpgsqlConnection connection)
        {
            using (var command = new NpgsqlCommand(
                "SELECT EXISTS (SELECT 1 FROM information_schema.tables WHERE table_schema = current_schema() AND table_name = 'key_values')", connection))
            {
                if (!(bool)command.ExecuteScalar())
                    return 0;
            }

            using (var command = new NpgsqlCommand("SELECT value FROM key_values WHERE key = :key", connection))
            {
                command.Parameters.AddWithValue("key", SchemaVersionKey);

                var value = command.ExecuteScalar() as string;

                return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        private static bool GetBool(string key)
        {
            var value = GetValue(key);

            return value == null || bool.Parse(value);
        }

        private static DateTime GetDate(string key, DateTime defaultValue)
        {
            var value = GetValue(key);

            return value == null ? defaultValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        private static string GetValue(string key)
        {
            return QueryExtensions.ExecuteQuery("SELECT value FROM key_values WHERE key = :key", dr => dr.GetString(0),
                    new NpgsqlParameter("key", NpgsqlDbType.Text) { Value = key })
                .FirstOrDefault();
        }

        private static void SetValue(string key, string value)
        {
            using (var connection = ConnectionProvider.OpenConnection())
            {
                SetValue(connection, key, value);
            }
        }

        private static void SetValue(NpgsqlConnection connection, string key, string value)
        {
            Execute(connection, "INSERT INTO key_values (key, value) VALUES (:key, :value) ON CONFLICT (key) DO UPDATE SET value = EXCLUDED.value",
                new NpgsqlParameter("key", NpgsqlDbType.Text) { Value = key },
                new NpgsqlParameter("value", NpgsqlDbType.Text) { Value = value });
        }

        private static void Execute(NpgsqlConnection connection, string sql, params NpgsqlParameter[] parameters)
        {
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }
        }
    }
}
