using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of a postflop stat, kept as small records in date order (oldest first), one for
    /// each group and board group the hand fell into.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramDataMemoryLight
    {
        [ProtoMember(1)] public List<PostflopCellHandData> HandsIds = new List<PostflopCellHandData>();

        /// <summary>
        /// Adds the hand once for every pair of group and board group (board group 0 when there
        /// are none). With insert the records are placed by date, otherwise appended. Unless
        /// duplicates are allowed, a record equal in hand, groups and sizing id is not added again.
        /// </summary>
        public void AddHand(int handId, IEnumerable<int> groupsIds, bool insert, bool isVsHeroFilter, IEnumerable<ushort> boardGroupsIds, ushort datePlayedMask, int id, double actionProfit, bool isAfterRaiseAction, bool allowDuplicatesInDiagram)
        {
            List<ushort> boardGroups = boardGroupsIds?.ToList() ?? new List<ushort>();
            if (boardGroups.Count == 0)
                boardGroups.Add(0);

            foreach (int groupId in groupsIds)
            {
                foreach (ushort boardGroupId in boardGroups)
                {
                    if (!allowDuplicatesInDiagram && HandsIds.Any(x => x.HandId == handId && x.FilterGroupId == groupId && x.BoardGroupId == boardGroupId && x.BetSizingId == id))
                        continue;

                    var data = new PostflopCellHandData
                    {
                        HandId = handId,
                        FilterGroupId = groupId,
                        BoardGroupId = boardGroupId,
                        BetSizingId = id,
                        VsHero = isVsHeroFilter,
                        DatePlayedMask = datePlayedMask,
                        ActionProfit = (float)actionProfit,
                        IsAfterRaiseAction = isAfterRaiseAction
                    };

                    if (insert)
                        HandsIds.Insert(HandsIds.FindLastIndex(x => x.DatePlayedMask <= datePlayedMask) + 1, data);
                    else
                        HandsIds.Add(data);
                }
            }
        }

        public bool IsEmpty()
        {
            return HandsIds.Count == 0;
        }

        /// <summary>
        /// Picks, for each of the given groups, the records that pass handFilter (all when it is
        /// null), leaving out those where a villain raised or bet afterwards when
        /// excludeIfFacedRaiseOrBet is set. With toSort each group lists its newest hands first.
        /// </summary>
        public PostflopDiagramDataProxy GetDataForGroups(IEnumerable<int> groupsIds, Func<PostflopCellHandData, bool> handFilter, bool toSort, bool excludeIfFacedRaiseOrBet)
        {
            List<int> groups = groupsIds.ToList();
            var handsByGroup = new Dictionary<int, List<PostflopCellHandData>>();
            foreach (int groupId in groups.Distinct())
            {
                IEnumerable<PostflopCellHandData> hands = HandsIds.Where(x => x.FilterGroupId == groupId
                    && (!excludeIfFacedRaiseOrBet || !x.IsAfterRaiseAction)
                    && (handFilter == null || handFilter(x)));
                if (toSort)
                    hands = hands.OrderByDescending(x => x.DatePlayedMask).ThenByDescending(x => x.HandId);
                handsByGroup[groupId] = hands.ToList();
            }
            return new PostflopDiagramDataProxy(groups, handsByGroup);
        }

        /// <summary>
        /// Adds the other diagram's records, keeping date order.
        /// </summary>
        public PostflopDiagramDataMemoryLight AddData(PostflopDiagramDataMemoryLight other)
        {
            HandsIds = HandsIds.Concat(other.HandsIds).OrderBy(x => x.DatePlayedMask).ToList();
            return this;
        }

        public PostflopDiagramDataMemoryLight Clone()
        {
            return new PostflopDiagramDataMemoryLight().AddData(this);
        }
    }
}
