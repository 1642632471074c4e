using System;
using System.Linq;
using ProtoBuf;
using ZenreVex.DataView;

namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// A set of Hold'em starting hands: Range[n] tells whether the hand of preflop cell n (0 to
    /// 168) is in the range.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PreflopRangeHoldem
    {
        public const int CellsCount = 169;

        [ProtoMember(1, OverwriteList = true)] public bool[] Range;

        public PreflopRangeHoldem()
        {
            Range = new bool[CellsCount];
        }

        public PreflopRangeHoldem(bool[] range)
        {
            Range = range;
        }

        /// <summary>
        /// True when no hand is in the range.
        /// </summary>
        public bool IsEmpty => Array.IndexOf(Range, true) < 0;

        /// <summary>
        /// The hands of the range in cell order, as "AA, AKs, AKo"; empty for an empty range.
        /// </summary>
        public string ToRangeString()
        {
            return string.Join(", ", Enumerable.Range(0, Range.Length).Where(x => Range[x]).Select(x => x.ToPreflopCellAbbr()));
        }

        public void AddHandNumber(int handNumber)
        {
            if (handNumber < 0 || handNumber >= CellsCount)
                throw new ArgumentOutOfRangeException(nameof(handNumber), handNumber, "A preflop hand number is 0 to 168");

            Range[handNumber] = true;
        }
    }
}
