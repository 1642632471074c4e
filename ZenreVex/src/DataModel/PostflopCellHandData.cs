using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One hand in one group of a postflop diagram. A hand in several groups or board groups has
    /// one record for each pair of them; BoardGroupId is 0 when the board was not grouped.
    /// </summary>
    [ProtoContract]
    public struct PostflopCellHandData
    {
        [ProtoMember(1)] public int HandId;
        [ProtoMember(2)] public int FilterGroupId;
        [ProtoMember(3)] public ushort BoardGroupId;
        [ProtoMember(4)] public int BetSizingId;
        [ProtoMember(5)] public bool VsHero;
        [ProtoMember(6)] public ushort DatePlayedMask;
        [ProtoMember(7)] public float ActionProfit;
        /// <summary>
        /// A villain raised or bet after the matched action.
        /// </summary>
        [ProtoMember(8)] public bool IsAfterRaiseAction;
    }
}
