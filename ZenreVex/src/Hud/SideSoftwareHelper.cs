using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public static class SideSoftwareHelper
    {
        /// <summary>
        /// The room each companion program serves, from the SideSoftware attributes of Rooms.
        /// </summary>
        private static readonly Dictionary<SideSoftware, Rooms> rooms = ReadRooms();

        /// <summary>
        /// Caption programs send amounts in cents, the table handle in hex and the hero's name.
        /// </summary>
        public static bool IsCaption(this SideSoftware sideSoftware)
        {
            switch (sideSoftware)
            {
                case SideSoftware.StarsCaption:
                case SideSoftware.PartyCaption:
                case SideSoftware.PacificCaption:
                case SideSoftware.PacificCaption2:
                case SideSoftware.FullTiltCaption:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsPacific(this SideSoftware sideSoftware)
        {
            return sideSoftware.ToRoom() == Rooms.Pacific;
        }

        /// <summary>
        /// Unrecognized for a program no room lists.
        /// </summary>
        public static Rooms ToRoom(this SideSoftware sideSoftware)
        {
            return rooms.TryGetValue(sideSoftware, out Rooms room) ? room : Rooms.Unrecognized;
        }

        /// <summary>
        /// The capitals and digits of the name, for log lines: "PacificCaption2" gives "PC2".
        /// </summary>
        public static string ToAbbr(this SideSoftware sideSoftware)
        {
            return string.Concat(sideSoftware.ToString().Where(x => char.IsUpper(x) || char.IsDigit(x)));
        }

        private static Dictionary<SideSoftware, Rooms> ReadRooms()
        {
            var result = new Dictionary<SideSoftware, Rooms>();
            foreach (FieldInfo field in typeof(Rooms).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = field.GetCustomAttribute<SideSoftwareAttribute>();
                if (attribute == null)
                    continue;
                foreach (SideSoftware sideSoftware in attribute.SideSoftware)
                    result[sideSoftware] = (Rooms)field.GetValue(null);
            }

            return result;
        }
    }
}
