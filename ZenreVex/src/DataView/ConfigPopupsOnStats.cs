using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Which sections of the stat popups were left expanded, kept from one popup to the next.
    /// </summary>
    [ProtoContract]
    public class ConfigPopupsOnStats : SingleFileObject<ConfigPopupsOnStats>
    {
        [ProtoMember(1)]
        public bool IsBetSizingsExpanded;

        [ProtoMember(2)]
        public bool IsBoardsExpanded;

        static ConfigPopupsOnStats _instance;

        public static ConfigPopupsOnStats I => _instance ?? (_instance = new ConfigPopupsOnStats().Load());
    }
}
