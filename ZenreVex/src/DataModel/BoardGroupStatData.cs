using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A stat's counts limited to the hands whose board fell into one board group.
    /// </summary>
    [ProtoContract]
    public class BoardGroupStatData
    {
        /// <summary>
        /// Short id of the board group.
        /// </summary>
        [ProtoMember(1)] public ushort BoardGroupId;
        [ProtoMember(2)] public int Cases;
        [ProtoMember(3)] public int Opportunites;
        [ProtoMember(4)] public double ActionProfit;
        [ProtoMember(5)] public NextHerosActionsStatData NextHerosActionsStatData;

        public BoardGroupStatData()
        {
        }

        public BoardGroupStatData(ushort boardGroupId)
        {
            BoardGroupId = boardGroupId;
        }

        public StatValue StatValue => new StatValue(Cases, Opportunites);

        public NextHerosActionsStatData GetNextHerosActionsStatData()
        {
            if (NextHerosActionsStatData == null)
                NextHerosActionsStatData = new NextHerosActionsStatData();
            return NextHerosActionsStatData;
        }

        /// <summary>
        /// Adds the other group's counts, whatever its BoardGroupId.
        /// </summary>
        public BoardGroupStatData AddData(BoardGroupStatData other)
        {
            Cases += other.Cases;
            Opportunites += other.Opportunites;
            ActionProfit += other.ActionProfit;
            if (other.NextHerosActionsStatData != null)
                GetNextHerosActionsStatData().AddData(other.NextHerosActionsStatData);
            return this;
        }

        public BoardGroupStatData Clone()
        {
            return new BoardGroupStatData(BoardGroupId).AddData(this);
        }
    }
}
