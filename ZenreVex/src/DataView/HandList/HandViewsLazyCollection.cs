using System.Collections.Generic;
using ZenreVex.Common.Infrastructure;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// The hands of a list, loaded from the database one at a time as the list asks for more, or
    /// given loaded. Each hand is seen from the player its HandIdViewProps gives or detects, and
    /// knows the list, so a replayer opened from it can step through the list's hands.
    /// </summary>
    public class HandViewsLazyCollection : LazyObservableCollection<HandIdViewProps, HandViewProps>
    {
        public HandViewsLazyCollection(List<HandIdViewProps> hands) : base(hands)
        {
        }

        public HandViewsLazyCollection(List<HandViewProps> hands) : base(new List<HandIdViewProps>(), hands)
        {
            hands.ForEach(x => x.WithReplayerHandListProvider(this));
        }

        /// <summary>
        /// Null, so the list skips it, when the hand is not stored or cannot be read.
        /// </summary>
        public override HandViewProps LoadItem(HandIdViewProps key)
        {
            Hand hand = HandsFromDatabaseProvider.GetHand(key.HandId);
            return hand == null ? null : key.ToHandViewProps(hand).WithReplayerHandListProvider(this);
        }
    }
}
