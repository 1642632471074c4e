namespace ZenreVex.Common
{
    /// <summary>
    /// An element that can hold the focus of its page.
    /// </summary>
    public interface IFocusable
    {
        bool IsFocused { get; set; }
    }
}
