using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Told by a statistics build worker what it is doing, hand by hand.
    /// </summary>
    public interface IBuildStatsWorkerObserver
    {
        void OnPreviewStarted();

        void OnStarted();

        void OnItemHandled(Hand item);

        void OnErrorInHand(Hand hand);

        void OnPreviewSavePlayersCache();

        void OnPlayersCacheSaved();

        void OnPreviewStopped();

        void OnStopped();

        void OnCompleted();
    }
}
