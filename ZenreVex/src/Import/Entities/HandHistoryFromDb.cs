/*
 * Pairs stored hand history text with its database id and room.
 */
namespace ZenreVex.Import.Entities
{
    using System.Xml.Serialization;
    using Poker;

    public class HandHistoryFromDb
    {
        public string Hh;
        public int HhDatabaseId;

        public Rooms Room;
    }
}
