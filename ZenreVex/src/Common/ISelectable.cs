namespace ZenreVex.Common
{
    /// <summary>
    /// An element that a selection can include.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
