using System;
using System.Collections.Generic;
using Common;
using Npgsql;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Another database of this program, whose stored hands are imported.
    /// </summary>
    public class SideDatabaseService : ISideTrackerDbService
    {
        private readonly ServerConnection serverConnection;
        private readonly string databaseName;

        public SideDatabaseService(ServerConnection serverConnection, string databaseName)
        {
            this.serverConnection = serverConnection;
            this.databaseName = databaseName;
        }

        public DatabaseTypes DatabaseType => DatabaseTypes.H2N3;

        /// <summary>
        /// A hand without a date is taken too, as the light import takes it.
        /// </summary>
        public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            using (var command = new NpgsqlCommand("SELECT hh FROM hands WHERE date_played IS NULL OR date_played >= :min_date_played ORDER BY hand_id", connection))
            {
                command.Parameters.AddWithValue("min_date_played", minDatePlayed);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        yield return reader.GetString(0);
                }
            }
        }
    }
}
