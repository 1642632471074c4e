using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ProtoBuf;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The offsets the user dragged HUD panels, menus and showdown views by, as shares of the
    /// table's client area, each kept for its room, table size, game type, seat and element.
    /// </summary>
    [ProtoContract]
    public class ConfigHudDeltas : SingleFileObject<ConfigHudDeltas>
    {
        private static ConfigHudDeltas instance;
        public static ConfigHudDeltas I => instance ?? (instance = new ConfigHudDeltas().Load());

        [ProtoMember(1, OverwriteList = true)]
        public List<HudUserDelta> HudUserDeltas = new List<HudUserDelta>();

        /// <summary>
        /// The saved offset for the element; zero when it was never moved.
        /// </summary>
        public Point GetDelta(HudDeltaParams pars)
        {
            lock (HudUserDeltas)
                return HudUserDeltas.FirstOrDefault(x => x.Hits(pars))?.Delta ?? new Point();
        }

        /// <summary>
        /// Adds a move to the element's saved offset.
        /// </summary>
        public void ShiftDelta(HudDeltaParams pars, Point delta)
        {
            lock (HudUserDeltas)
            {
                var userDelta = HudUserDeltas.FirstOrDefault(x => x.Hits(pars));
                if (userDelta == null)
                {
                    HudUserDeltas.Add(userDelta = new HudUserDelta
                    {
                        Room = pars.Room,
                        TableSize = pars.TableSize,
                        GameType = pars.GameType,
                        SeatNmb = pars.SeatNmb,
                        ElementGuid = pars.ElementGuid,
                        IsReplayer = pars.IsReplayer,
                        IsShownCards = pars.IsShownCards
                    });
                }

                userDelta.Delta = userDelta.Delta.Shift(delta);
            }
        }
    }
}
