/*
 * Holds one protobuf-serialized setting, a report popup profile id, behind a lazily loaded shared
 * instance.
 */
using Common;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract()]
    public class ConfigRangeResearch : SingleFileObject<ConfigRangeResearch>
    {
        private static ConfigRangeResearch _i;

        /// <summary>
        /// The first access builds an instance and caches whatever Load returns.
        /// </summary>
        public static ConfigRangeResearch I => (_i ?? (_i = new ConfigRangeResearch().Load()));

        // --------------------------------------------------------
        [ProtoMember(1)]
        public int ReportPopupProfileId;
    }
}
