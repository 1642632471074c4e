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

        private readonly string appUserId;
        private static string tab;

        #endregion Constants and Fields



        protected override void WriteIntoStream(HandLightParseResult hand, NpgsqlBinaryImporter writer)
        {
            writer.Write(hand.DatePlayed, NpgsqlDbType.Timestamp);
            writer.Write((short)hand.Room, NpgsqlDbType.Smallint);
            writer.Write(hand.GameNumber, NpgsqlDbType.Bigint);
            writer.Write(hand.HH.ToString().Replace("\r\n", "\n").Remove(tab).Remove("\0"), NpgsqlDbType.Text);
            writer.Write(appUserId, NpgsqlDbType.Integer);
        }


        static SaveHandLightServiceCopyIn()
        {
            tab = '\t'.ToString();
        }
    }
}
