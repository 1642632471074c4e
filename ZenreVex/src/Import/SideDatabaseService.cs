/*
 * Reads hand histories from another database of this program on a given server and reports its
 * kind as H2N3. Each query goes through Read, an iterator: the connection opens only when
 * enumeration starts, and rows are handed out one at a time. The connection, command and reader
 * close when the loop ends or the enumerator is disposed.
 */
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
            return Read("SELECT hh FROM hands WHERE date_played IS NULL OR date_played >= :min_date_played ORDER BY hand_id",
                new NpgsqlParameter("min_date_played", minDatePlayed), reader => reader.GetString(0));
        }

        /// <summary>
        /// For resuming: given the last id seen, e.g. 500, it returns the hands from 501 on, in id
        /// order, together with their ids.
        /// </summary>
        public IEnumerable<(int HandId, string Hh)> GetHandsAfter(int handId)
        {
            return Read("SELECT hand_id, hh FROM hands WHERE hand_id > :hand_id ORDER BY hand_id",
                new NpgsqlParameter("hand_id", handId), reader => (reader.GetInt32(0), reader.GetString(1)));
        }

        private IEnumerable<T> Read<T>(string sql, NpgsqlParameter parameter, Func<NpgsqlDataReader, T> read)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.Add(parameter);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        yield return read(reader);
                }
            }
        }
    }
}
