using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Cases and opportunities of a stat counted over a few days, from StartDate to EndDate. The
    /// dates are date hashes (see DateExtensions.ToDateHash).
    /// </summary>
    [ProtoContract]
    public class StatDataPeriodical
    {
        [ProtoMember(1)] public ushort Cases;
        [ProtoMember(2)] public ushort Opps;
        [ProtoMember(3)] public ushort StartDate;
        [ProtoMember(4)] public ushort EndDate;

        public StatDataPeriodical Clone()
        {
            return new StatDataPeriodical
            {
                Cases = Cases,
                Opps = Opps,
                StartDate = StartDate,
                EndDate = EndDate
            };
        }

        /// <summary>
        /// Adds the other period's counts; the period is widened to end at the later end date.
        /// </summary>
        public StatDataPeriodical AddData(StatDataPeriodical other)
        {
            Cases += other.Cases;
            Opps += other.Opps;
            if (other.EndDate > EndDate)
                EndDate = other.EndDate;
            return this;
        }
    }
}
