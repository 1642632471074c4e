namespace ZenreVex.DataView.HandList
{
    public static class HandViewPropsExtensions
    {
        /// <summary>
        /// Makes the list the hands a replayer opened from this hand steps through.
        /// </summary>
        public static HandViewProps WithReplayerHandListProvider(this HandViewProps props, HandViewsLazyCollection handList)
        {
            props.ReplayerHandListProvider = handList;
            return props;
        }
    }
}
