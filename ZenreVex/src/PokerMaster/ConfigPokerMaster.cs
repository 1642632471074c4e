using System.Windows;
using Common;
using ProtoBuf;
using ZenreVex.Hud;

namespace ZenreVex.PokerMaster
{
    /// <summary>
    /// Settings for the PokerMaster app, whose tables stand upright on the phone emulator's
    /// screen.
    /// </summary>
    [ProtoContract]
    public class ConfigPokerMaster : SingleFileObject<ConfigPokerMaster>
    {
        private static ConfigPokerMaster instance;
        public static ConfigPokerMaster I => instance ?? (instance = new ConfigPokerMaster().Load());

        /// <summary>
        /// The seats of an upright table lie on an ellipse taller than wide.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double HudRadiusX = 0.32;

        [ProtoMember(2, IsRequired = true)]
        public double HudRadiusY = 0.38;

        /// <summary>
        /// The licence server has told of a PokerMaster subscription of the user, active or not.
        /// </summary>
        [ProtoMember(3)]
        public bool IsRelevantToUser;

        /// <summary>
        /// Where a seat's HUD panels start by default, as a share of the table's client area.
        /// </summary>
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            return HudOriginsProvider.GetOrigin(seatNmb, tableSize, HudRadiusX, HudRadiusY);
        }
    }
}
