using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// General HUD settings: gaps around the HUD area and between stats, when the HUD hides, and
    /// how it scales with the table.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigHudGeneralViewModel))]
    public class ConfigHudGeneral : SingleFileObject<ConfigHudGeneral>
    {
        [ProtoMember(1, IsRequired = true)]
        public double HudAreaGapX = 5;

        [ProtoMember(2, IsRequired = true)]
        public double HudAreaGapY = 5;

        [ProtoMember(3)]
        public bool HideHudIfFolded;

        [ProtoMember(4)]
        public bool IsHudLocked;

        [ProtoMember(5)]
        public bool CustomGapBetweenStats;

        /// <summary>
        /// At least 1; the settings page floors it on save.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public double GapBetweenStatsX = 1;

        /// <summary>
        /// At least 3; the settings page floors it on save.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public double GapBetweenStatsY = 3;

        [ProtoMember(8)]
        public bool HideHudIfHeroFolded;

        [ProtoMember(9, IsRequired = true)]
        public bool EnableHudScaling = true;

        [ProtoMember(10)]
        public bool EnableHudBasedOnConvertedHh;

        [ProtoMember(11)]
        public bool UpdateHudOnlyOnHerosAction;

        /// <summary>
        /// The smallest ratio the HUD is scaled down to with the table.
        /// </summary>
        [ProtoMember(12, IsRequired = true)]
        public double MinHudScaleRatio = 0.7;

        [ProtoMember(13, IsRequired = true)]
        public bool ShowLastShowdown = true;

        /// <summary>
        /// HUD stats and diagrams open no popups.
        /// </summary>
        [ProtoMember(14)]
        public bool DisablePopups;

        static ConfigHudGeneral _instance;

        public static ConfigHudGeneral I => _instance ?? (_instance = new ConfigHudGeneral().Load());
    }
}
