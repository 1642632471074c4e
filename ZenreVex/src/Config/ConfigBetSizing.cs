using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The bet sizes statistics are split by, and whether bet-sizing statistics are built at all.
    /// </summary>
    [ProtoContract]
    public class ConfigBetSizing : SingleFileObject<ConfigBetSizing>
    {
        static ConfigBetSizing _instance;
        public static ConfigBetSizing I => _instance ?? (_instance = new ConfigBetSizing().Load());

        [ProtoMember(1)]
        public bool DoNotCalculateBetSizingStats;

        [ProtoMember(2, OverwriteList = true)]
        public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();
    }
}
