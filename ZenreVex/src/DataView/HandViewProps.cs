using System.Collections.Generic;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What one HandView shows: the hand, the player it is seen from, the filter group shown beside
    /// the cards, the note groups of the quick-note menu and the look (null Config means
    /// ConfigHandView.I).
    /// </summary>
    public class HandViewProps
    {
        public Hand Hand { get; set; }

        public string PlayerInFocus { get; set; }

        public FilterGroup Group { get; set; }

        public IEnumerable<NoteGroup> NoteGroups { get; set; }

        public bool AssignReplayer { get; set; } = true;

        public ConfigHandView Config { get; set; }

        public HandViewOptions Options { get; set; } = new HandViewOptions();

        /// <summary>
        /// The list the hand is shown in, whose hands a replayer opened from it steps through;
        /// null for a hand shown alone.
        /// </summary>
        public HandList.HandViewsLazyCollection ReplayerHandListProvider { get; set; }

        public static HandViewPropsBuilder Create(Hand hand) => new HandViewPropsBuilder(hand);
    }
}
