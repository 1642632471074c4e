using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A stat's counts for one bet-sizing option of its filter, with what the player did next
    /// when the sizing was hit.
    /// </summary>
    [ProtoContract]
    public class BetSizingStatData
    {
        [ProtoMember(1)] public int Id;
        [ProtoMember(2)] public int Cases;
        [ProtoMember(3)] public int Opps;
        [ProtoMember(4)] public double ActionProfit;
        [ProtoMember(5)] public NextHerosActionsStatData NextHerosActions;

        public NextHerosActionsStatData GetNextHerosActions()
        {
            if (NextHerosActions == null)
                NextHerosActions = new NextHerosActionsStatData();
            return NextHerosActions;
        }

        public BetSizingStatData AddData(BetSizingStatData other)
        {
            Cases += other.Cases;
            Opps += other.Opps;
            ActionProfit += other.ActionProfit;
            if (other.NextHerosActions != null)
                GetNextHerosActions().AddData(other.NextHerosActions);
            return this;
        }

        public BetSizingStatData Clone()
        {
            return new BetSizingStatData { Id = Id }.AddData(this);
        }
    }
}
