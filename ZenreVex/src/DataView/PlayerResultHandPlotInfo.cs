using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class PlayerResultHandPlotInfo
    {
        [ProtoMember(1)]
        public string Nickname;

        /// <summary>
        /// Abbreviations of the shown cards, e.g. "AhKd"; null when they are unknown.
        /// </summary>
        [ProtoMember(2)]
        public string PocketCards;

        [ProtoMember(3)]
        public HandPlotHandValues? HandValue;

        [ProtoMember(4)]
        public bool IsWinner;

        /// <summary>
        /// The player's result in the hand's amounts, negative when he lost.
        /// </summary>
        [ProtoMember(5)]
        public double AmountWon;

        public bool HasKnownCards => PocketCards != null;
    }
}
