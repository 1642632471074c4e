using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A hand of a list known only by its database id until the list loads it; the player in focus
    /// is either given or, with DetectPlayerBasedOnFilter, the one who hit the filter.
    /// </summary>
    public class HandIdViewProps
    {
        public int HandId { get; set; }

        public string PlayerInFocus { get; set; }

        public bool DetectPlayerBasedOnFilter { get; set; }

        public bool DetectPlayerIfHeHitedFilterOpps { get; set; }

        public ActionTypes? DetectedByFilterPlayerHitedAction { get; set; }

        public int? DetectedByFilterPlayerPocketHandCellNmb { get; set; }

        public int FilterId { get; set; }

        public Filter CustomFilter { get; set; }

        public FilterGroup Group { get; set; }

        public IEnumerable<NoteGroup> NoteGroups { get; set; }

        public static HandIdViewPropsBuilder Create(int handId) => new HandIdViewPropsBuilder(handId);

        public static List<HandIdViewProps> FromHandIds(IEnumerable<int> handIds, Func<HandIdViewPropsBuilder, HandIdViewPropsBuilder> build)
        {
            return handIds.Select(x => build(Create(x)).Build()).ToList();
        }
    }
}
