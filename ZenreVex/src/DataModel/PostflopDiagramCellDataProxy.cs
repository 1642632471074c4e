using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One group of a postflop diagram with the hands that fell into it, each hand once, newest
    /// first when the proxy was sorted.
    /// </summary>
    public class PostflopDiagramCellDataProxy
    {
        public readonly int FilterGroupId;
        public readonly List<PostflopCellHandData> Hands;
        public readonly List<int> ListHitedHandsIds;

        public PostflopDiagramCellDataProxy(int filterGroupId, List<PostflopCellHandData> hands)
        {
            FilterGroupId = filterGroupId;
            Hands = hands;
            ListHitedHandsIds = hands.Select(x => x.HandId).Distinct().ToList();
        }

        public FilterGroup FilterGroup => FilterGroupId.GetEntity<FilterGroup>();

        public int HitedHandsCount => ListHitedHandsIds.Count;

        /// <summary>
        /// The mean profit of the group's hands, each hand counted once; 0 without hands.
        /// </summary>
        public float ActionProfitAverage => HitedHandsCount == 0 ? 0 : Hands.GroupBy(x => x.HandId).Average(x => x.First().ActionProfit);
    }
}
