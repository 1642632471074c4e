namespace ZenreVex.Common
{
    /// <summary>
    /// The view model that decides what a click on one of its elements selects.
    /// </summary>
    public interface ISelectionScope
    {
        void OnSelectionInitiated(SelectionInitiatedArgs args);
    }
}
