namespace ZenreVex.Common
{
    /// <summary>
    /// Told by a RangeViewModel each time one of its bounds is edited.
    /// </summary>
    public interface IRangeChangedObserver
    {
        void OnRangeChanged(Range range);
    }
}
