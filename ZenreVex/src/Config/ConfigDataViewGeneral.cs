using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// How stat values are written in HUDs and popups: when a decimal is shown, whether 100 is
    /// written as 99, how the opportunities count looks and when a stat on a small sample is
    /// dimmed.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigDataViewGeneralViewModel))]
    public class ConfigDataViewGeneral : SingleFileObject<ConfigDataViewGeneral>
    {
        /// <summary>
        /// Values below this are written with one decimal.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double MaxValueToDisplayOneDecimal = 10;

        [ProtoMember(2, IsRequired = true)]
        public bool Display99InsteadOf100 = true;

        [ProtoMember(3, IsRequired = true)]
        public double OppsFontSize = 9;

        [ProtoMember(4)]
        public string OppsForegroundBrush = "#FF9E9E9E";

        /// <summary>
        /// The opportunities count is shown while it is at most this.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public int MaxOppsToShowOpps = 99;

        [ProtoMember(6, IsRequired = true)]
        public double StatOpacityInCaseOfSmallSample = 0.6;

        /// <summary>
        /// A stat is dimmed while its opportunities count is at most this.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public int MaxOppsToEnableStatOpacity = 10;

        [ProtoMember(8)]
        public bool IsOpportunitiesInScopes;

        /// <summary>
        /// Width and height of a badge image, in pixels.
        /// </summary>
        [ProtoMember(9, IsRequired = true)]
        public double BadgesSize = 16;

        static ConfigDataViewGeneral _instance;

        public static ConfigDataViewGeneral I => _instance ?? (_instance = new ConfigDataViewGeneral().Load());
    }
}
