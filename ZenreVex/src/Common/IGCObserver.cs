namespace ZenreVex.Common
{
    /// <summary>
    /// Told by GCNotifier about each full garbage collection: when one is near and when it is over.
    /// </summary>
    public interface IGCObserver
    {
        void OnFullGCApproach();

        void OnFullGCComplete();
    }
}
