/*
 * Writes parsed hands into the hands table with PostgreSQL binary COPY, one row per hand. Each row
 * is tagged with the app user id given to the constructor.
 */
using System;
using System.Collections.Generic;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class SaveHandLightServiceCopyIn : PgCopyIn<HandLightParseResult>
    {
        #region Constants and Fields

        private readonly int appUserId;
        private static string tab;

        #endregion Constants and Fields

        public SaveHandLightServiceCopyIn(int appUserId)
            : base("COPY hands (date_played, room_id, game_number, hh, app_user_id) FROM STDIN (FORMAT BINARY)")
        {
            this.appUserId = appUserId;
        }


        /// <summary>
        /// Values must follow the column order of the COPY statement: date, room, game number,
        /// text, user id.
        /// </summary>
        protected override void WriteIntoStream(HandLightParseResult hand, NpgsqlBinaryImporter writer)
        {
            // A hand without a play date is stored as NULL.
            if (hand.DatePlayed.HasValue)
                writer.Write(hand.DatePlayed.Value, NpgsqlDbType.Timestamp);
            else
                writer.WriteNull();
            writer.Write((short)hand.Room, NpgsqlDbType.Smallint);
            writer.Write(hand.GameNumber, NpgsqlDbType.Bigint);
            // Line endings are normalized to LF, and the text is passed through Remove with the
            // tab and NUL strings before being stored.
            writer.Write(hand.HH.ToString().Replace("\r\n", "\n").Remove(tab).Remove("\0"), NpgsqlDbType.Text);
            writer.Write(appUserId, NpgsqlDbType.Integer);
        }


        static SaveHandLightServiceCopyIn()
        {
            tab = '\t'.ToString();
        }
    }
}
