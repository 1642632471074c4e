using System;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A report filter as saved to a file: the hand conditions, the tournament conditions and the
    /// rebuys range of tournament reports.
    /// </summary>
    [ProtoContract]
    public class ReportFilter : IEquatable<ReportFilter>
    {
        [ProtoMember(1)] public ReportHandDataFilter ReportHandDataFilter = new ReportHandDataFilter();
        [ProtoMember(2)] public TournamentInfoFilter TournamentInfoFilter = new TournamentInfoFilter();
        [ProtoMember(3)] public Range RebuysRange = new Range(0, double.PositiveInfinity);

        public bool IsRebuysRangeDefault => RebuysRange.IsZeroToInf;

        public bool HitsAllHands()
        {
            return ReportHandDataFilter.HitsAllHands() && TournamentInfoFilter.HitsAllHands() && IsRebuysRangeDefault;
        }

        public bool Equals(ReportFilter other)
        {
            return other != null && ReportHandDataFilter.Equals(other.ReportHandDataFilter) &&
                   TournamentInfoFilter.Equals(other.TournamentInfoFilter) && RebuysRange.Equals(other.RebuysRange);
        }
    }
}
