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

        /// <summary>
        /// Every room declared in Rooms, in the order of their values.
        /// </summary>
        public static IEnumerable<Rooms> AllRooms => (Rooms[])Enum.GetValues(typeof(Rooms));

        private static readonly Dictionary<Rooms, string> names = ReadNames();

        private static readonly Dictionary<Rooms, string> abbreviations = ReadAbbreviations();

        private static readonly Dictionary<Rooms, string> classNames = ReadClassNames();

        /// <summary>
        /// The room's Name attribute text, which can differ from the member name: "Winning" for
        /// WinningPokerNetwork. A value with no declared member gives its number.
        /// </summary>
        public static string FullName(this Rooms room)
        {
            return names.TryGetValue(room, out string name) ? name : room.ToString();
        }

        /// <summary>
        /// The room's Abbreviation attribute text, for example "PS" for PokerStars. A member
        /// without the attribute gives its name, and a value with no declared member its number.
        /// </summary>
        public static string ToAbbreviation(this Rooms room)
        {
            return abbreviations.TryGetValue(room, out string abbreviation) ? abbreviation : room.ToString();
        }

        /// <summary>
        /// The window class of the room's tables, from its ClassName attribute; null for a room
        /// whose tables are not looked for by class.
        /// </summary>
        public static string GetClassName(this Rooms room)
        {
            return classNames.TryGetValue(room, out string className) ? className : null;
        }

        private static Dictionary<Rooms, string> ReadClassNames()
        {
            var result = new Dictionary<Rooms, string>();
            foreach (FieldInfo field in typeof(Rooms).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var className = field.GetCustomAttribute<ClassNameAttribute>()?.ClassName;
                if (className != null)
                    result[(Rooms)field.GetValue(null)] = className;
            }

            return result;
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

        private static Dictionary<Rooms, string> ReadAbbreviations()
        {
            var result = new Dictionary<Rooms, string>();
            foreach (FieldInfo field in typeof(Rooms).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var room = (Rooms)field.GetValue(null);
                result[room] = field.GetCustomAttribute<AbbreviationAttribute>()?.Abbreviation ?? field.Name;
            }

            return result;
        }
    }
}
