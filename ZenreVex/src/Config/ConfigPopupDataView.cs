/*
 * Stores the popup data-view settings as a protobuf-serialisable config object, with a lazily
 * created shared instance read through I.
 */
using Common;
using ProtoBuf;
using System;

namespace ZenreVex.Config
{
    [ProtoContract]
    [Config]
    [Serializable]
    [ViewModel(typeof(ConfigPopupDataViewViewModel))]
    [AutoView]
    public class ConfigPopupDataView : SingleFileObject<ConfigPopupDataView>
    {
        /// <summary>
        /// IsRequired makes protobuf-net write these three members even at their default of false
        /// or zero, unlike AddLeadingZeroToSingleDigitStats.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool ShowAutoVsHero;
        [ProtoMember(2, IsRequired = true)]
        public int MinOppsToShowAutoVsHero;
        [ProtoMember(3, IsRequired = true)]
        public int MinOppsToSubstituteByAutoVsHero;
        [ProtoMember(4)]
        public bool AddLeadingZeroToSingleDigitStats;

        static ConfigPopupDataView _instance;

        public static ConfigPopupDataView I => _instance ?? (_instance = new ConfigPopupDataView().Load());
    }
}
