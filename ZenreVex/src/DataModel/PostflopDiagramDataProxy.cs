using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of a postflop diagram picked for display: for each group of the filter, in the
    /// filter's order, the hands that passed the caller's hand filter.
    /// </summary>
    public class PostflopDiagramDataProxy
    {
        public readonly List<int> GroupsIds;
        public readonly Dictionary<int, List<PostflopCellHandData>> HandsByGroup;

        /// <summary>
        /// One cell for each group, in the filter's order.
        /// </summary>
        public readonly List<PostflopDiagramCellDataProxy> ListCellDataProxies;

        /// <summary>
        /// The stat the hands come from.
        /// </summary>
        public StatData StatData;

        public PostflopDiagramDataProxy(List<int> groupsIds, Dictionary<int, List<PostflopCellHandData>> handsByGroup)
        {
            GroupsIds = groupsIds;
            HandsByGroup = handsByGroup;
            ListCellDataProxies = groupsIds.Distinct().Select(x => new PostflopDiagramCellDataProxy(x, handsByGroup[x])).ToList();
        }

        /// <summary>
        /// The hands in any group, each counted once.
        /// </summary>
        public int TotalHands => HandsByGroup.Values.SelectMany(x => x).Select(x => x.HandId).Distinct().Count();

        public PostflopDiagramCellDataProxy GetCellDataProxy(int filterGroupId)
        {
            return ListCellDataProxies.FirstOrDefault(x => x.FilterGroupId == filterGroupId);
        }

        public IEnumerable<(int HandId, FilterGroup Group)> GetHandsIdsForGroup(int filterGroupId)
        {
            PostflopDiagramCellDataProxy cell = GetCellDataProxy(filterGroupId);
            if (cell == null)
                return Enumerable.Empty<(int, FilterGroup)>();

            FilterGroup group = cell.FilterGroup;
            return cell.ListHitedHandsIds.Select(x => (x, group));
        }

        /// <summary>
        /// The group's hands read from the database as the sequence is enumerated.
        /// </summary>
        public IEnumerable<(Hand Hand, FilterGroup Group)> GetHandsForGroup(int filterGroupId)
        {
            FilterGroup group = GetCellDataProxy(filterGroupId)?.FilterGroup;
            return GetHandsIdsForGroup(filterGroupId).Select(x => x.HandId).ToHandsFromDatabase(true, true).Select(x => (x, group));
        }

        /// <summary>
        /// Every hand once, group after group in the filter's order; a hand in several groups is
        /// given with the first of them.
        /// </summary>
        public IEnumerable<(int HandId, FilterGroup Group)> GetAllHandsIdsGrouped()
        {
            var given = new HashSet<int>();
            return ListCellDataProxies.SelectMany(x => GetHandsIdsForGroup(x.FilterGroupId)).Where(x => given.Add(x.HandId)).ToList();
        }

        public IEnumerable<(Hand Hand, FilterGroup Group)> GetAllHandsGrouped()
        {
            List<(int HandId, FilterGroup Group)> ids = GetAllHandsIdsGrouped().ToList();
            Dictionary<int, FilterGroup> groups = ids.ToDictionary(x => x.HandId, x => x.Group);
            return ids.Select(x => x.HandId).ToHandsFromDatabase(true, true).Select(x => (x, groups[x.IdInDatabase]));
        }
    }
}
