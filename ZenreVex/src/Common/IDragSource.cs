namespace ZenreVex.Common
{
    /// <summary>
    /// A data context that can be dragged; null drag data means it cannot be dragged now.
    /// </summary>
    public interface IDragSource
    {
        object GetDragData();
    }
}
