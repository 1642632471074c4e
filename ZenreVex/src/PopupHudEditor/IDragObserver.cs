namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Follows a resize drag of an editor element from start to end.
    /// </summary>
    public interface IDragObserver
    {
        void OnDragStarted();

        void OnDragDelta();

        void OnDragCompleted();
    }
}
