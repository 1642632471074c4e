namespace ZenreVex.Import
{
    /// <summary>
    /// Told of a worker's lifecycle: the preview calls come before the worker acts, the others
    /// after.
    /// </summary>
    public interface IWorkerObserver
    {
        void OnPreviewStarted();

        void OnStarted();

        void OnPreviewStopped();

        void OnStopped();

        void OnCompleted();
    }
}
