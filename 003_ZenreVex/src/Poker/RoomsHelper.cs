using System;
using System.Collections.Generic;
using System.Reflection;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class RoomsHelper
    {
        /// <summary>
        /// Number of rooms declared in Rooms; a list holding this many rooms holds them all.
        /// </summary>
        public static readonly int RoomsCount = Enum.GetValues(typeof(Rooms)).Length;

        private static readonly Dictionary<Rooms, string> names = ReadNames();

        /// <summary>
        /// The room's Name attribute text, which can differ from the member name: "Winning" for
        /// WinningPokerNetwork. A value with no declared member gives its number.
        /// </summary>
        public static string FullName(this Rooms room)
        {
            return names.TryGetValue(room, out string name) ? name : room.ToString();
        }

        private static Dictionary<Rooms, string> ReadNames()
        {
            var result = new Dictionary<Rooms, string>();
            foreach (FieldInfo field in typeof(Rooms).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var room = (Rooms)field.GetValue(null);
                result[room] = field.GetCustomAttribute<NameAttribute>()?.Name ?? field.Name;
            }

            return result;
        }
    }
}
