using System.Collections.Generic;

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
        /// The stat the hands come from.
        /// </summary>
        public StatData StatData;

        public PostflopDiagramDataProxy(List<int> groupsIds, Dictionary<int, List<PostflopCellHandData>> handsByGroup)
        {
            GroupsIds = groupsIds;
            HandsByGroup = handsByGroup;
        }
    }
}
