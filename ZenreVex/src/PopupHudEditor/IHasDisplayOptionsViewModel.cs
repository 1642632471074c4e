namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An editor element whose display conditions can be edited.
    /// </summary>
    public interface IHasDisplayOptionsViewModel
    {
        DisplayOptionsViewModel DisplayOptions { get; }
    }
}
