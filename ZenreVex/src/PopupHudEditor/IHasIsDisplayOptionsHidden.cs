namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An editor element whose display conditions can be hidden from the user (locked).
    /// </summary>
    public interface IHasIsDisplayOptionsHidden
    {
        bool IsDisplayOptionsHidden { get; set; }
    }
}
