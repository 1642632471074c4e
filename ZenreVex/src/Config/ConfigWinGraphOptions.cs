using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The win graph options last chosen for cash graphs and for tournament graphs.
    /// </summary>
    [ProtoContract]
    [Config]
    public class ConfigWinGraphOptions : SingleFileObject<ConfigWinGraphOptions>
    {
        [ProtoMember(1)]
        public WinGraphOptions CashOptions;

        [ProtoMember(2)]
        public WinGraphOptions TourneyOptions;

        static ConfigWinGraphOptions _instance;

        public static ConfigWinGraphOptions I => _instance ?? (_instance = new ConfigWinGraphOptions().Load());

        /// <summary>
        /// Tournament graphs default to chips, cash graphs to big blinds.
        /// </summary>
        public WinGraphOptions GetOptions(bool isTourneysGraph)
        {
            if (isTourneysGraph)
                return TourneyOptions ?? (TourneyOptions = new WinGraphOptions { AmountUnits = AmountUnits.Chip });
            return CashOptions ?? (CashOptions = new WinGraphOptions());
        }

        public ConfigWinGraphOptions SetOptions(WinGraphOptions options, bool isTourneysGraph)
        {
            if (isTourneysGraph)
                TourneyOptions = options;
            else
                CashOptions = options;
            return this;
        }
    }
}
