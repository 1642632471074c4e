/*
 * Stores the general stats-popup settings as a protobuf-serialized single-file object, reached
 * through a lazily loaded shared instance.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ViewModel(typeof(ConfigStatsPopupGeneralViewModel))]
    [global::Common.Config]
    [ProtoContract]
    public class ConfigStatsPopupGeneral : SingleFileObject<ConfigStatsPopupGeneral>
    {
        private static ConfigStatsPopupGeneral _instance;

        /// <summary>
        /// The ProtoMember numbers identify each field in saved data, so they must stay unchanged
        /// for existing files to load.
        /// </summary>
        [ProtoMember(1)]
        public bool OpenAssignedPopupOnMouseClick;

        [ProtoMember(2)]
        public int StatsPopupOnHoverDelayInPopup;

        [ProtoMember(3)]
        public int StatsPopupOnHoverDelayInHud;

        [ProtoMember(4)]
        public bool HideDefaultPopupIfAssigned;

        public static ConfigStatsPopupGeneral I
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _instance ?? (_instance = new ConfigStatsPopupGeneral().Load()); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int HoverDelay(bool isHud)
        {
            // Picks the HUD delay when isHud is true and the in-popup delay otherwise, both read
            // from the shared instance.
            return isHud
                ? I.StatsPopupOnHoverDelayInHud
                : I.StatsPopupOnHoverDelayInPopup;
        }

    }
}
