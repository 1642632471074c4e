using System;
using System.Collections.Generic;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Runs one SQL statement on its own connection from ConnectionProvider. Values go in as
    /// parameters, named in the SQL as :name.
    /// </summary>
    public static class QueryExtensions
    {
        /// <summary>
        /// The number of rows the statement changed.
        /// </summary>
        public static int ExecuteNonQuery(this string sql, params NpgsqlParameter[] parameters)
        {
            using (var connection = ConnectionProvider.OpenConnection())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Every row read into a list, so the connection is closed when this returns.
        /// </summary>
        public static List<T> ExecuteQuery<T>(this string sql, Func<NpgsqlDataReader, T> read, params NpgsqlParameter[] parameters)
        {
            var result = new List<T>();

            using (var connection = ConnectionProvider.OpenConnection())
            using (var command = CreateCommand(connection, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(read(reader));
                }
            }

            return result;
        }

        /// <summary>
        /// The first column of the first row as an int; 0 when there is no row or the value is
        /// NULL.
        /// </summary>
        public static int ExecuteInt(this string sql, params NpgsqlParameter[] parameters)
        {
            using (var connection = ConnectionProvider.OpenConnection())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                var value = command.ExecuteScalar();

                return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
            }
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection connection, string sql, NpgsqlParameter[] parameters)
        {
            var command = new NpgsqlCommand(sql, connection);

            if (parameters != null)
                command.Parameters.AddRange(parameters);

            return command;
        }
    }
}
