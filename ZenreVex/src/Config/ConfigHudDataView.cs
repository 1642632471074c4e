/*
 * Holds HUD data-view display settings as a protobuf-serialisable config object with one lazily
 * loaded shared instance.
 */
using Common;
using ProtoBuf;
using System;

namespace ZenreVex.Config
{
    [ProtoContract]
    [Serializable]
    [Config]
    [ViewModel(typeof(ConfigHudDataViewViewModel))]
    [AutoView]
    public class ConfigHudDataView : SingleFileObject<ConfigHudDataView>
    {
        [ProtoMember(1)]
        public bool ShowOpportunities;
        [ProtoMember(6)]
        public bool ShowAutoVsHero;
        /// <summary>
        /// IsRequired makes protobuf-net write the count even when it is zero.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int MinOppsToShowAutoVsHero;
        [ProtoMember(5,IsRequired = true)]
        public int MinOppsToSubstituteByAutoVsHero;
        [ProtoMember(7)]
        public bool AddLeadingZeroToSingleDigitStats;

        static ConfigHudDataView _instance;

        /// <summary>
        /// The first read constructs an instance, calls Load on it and caches whatever Load
        /// returns; later reads return that cached object.
        /// </summary>
        public static ConfigHudDataView I => _instance ?? (_instance = new ConfigHudDataView().Load());
    }
}
