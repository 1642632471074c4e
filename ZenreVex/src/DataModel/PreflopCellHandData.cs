using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One hand in a preflop diagram: the 13x13 cell of the player's hole cards (0 to 168) and what
    /// the diagram needs to filter and colour it.
    /// </summary>
    [ProtoContract]
    public struct PreflopCellHandData
    {
        [ProtoMember(1)] public int HandId;
        [ProtoMember(2)] public byte CellNmb;
        [ProtoMember(3)] public ushort DatePlayedMask;
        [ProtoMember(4)] public int BetSizingId;
        [ProtoMember(5)] public float ActionProfit;
        [ProtoMember(6)] public bool IsVsHero;
        /// <summary>
        /// The matched action was a raise.
        /// </summary>
        [ProtoMember(7)] public bool IsRaise;
        /// <summary>
        /// A villain raised or bet after the matched action.
        /// </summary>
        [ProtoMember(8)] public bool IsAfterRaiseAction;
    }
}
