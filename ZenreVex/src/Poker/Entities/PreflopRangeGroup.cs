using ProtoBuf;

namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// A named group of starting hands the preflop diagram totals its hands by.
    /// </summary>
    [ProtoContract]
    public class PreflopRangeGroup
    {
        [ProtoMember(1)]
        public string Name;

        [ProtoMember(2)]
        public PreflopRangeHoldem Range;

        public PreflopRangeGroup()
        {
        }

        public PreflopRangeGroup(string name, PreflopRangeHoldem range)
        {
            Name = name;
            Range = range;
        }

        /// <summary>
        /// Whether the hand of preflop cell preflopHandNumber (0 to 168) is in the group.
        /// </summary>
        public bool HitsHand(int preflopHandNumber)
        {
            return Range.Range[preflopHandNumber];
        }
    }
}
