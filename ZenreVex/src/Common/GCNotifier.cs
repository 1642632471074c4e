using System;
using System.Threading;

namespace ZenreVex.Common
{
    /// <summary>
    /// Tells the observer about each full garbage collection, from a background thread, until
    /// disposed.
    /// </summary>
    public class GCNotifier : IDisposable
    {
        private readonly IGCObserver observer;

        private volatile bool isDisposed;

        /// <summary>
        /// The threshold (1 to 99) is used for both the small object heap and the large object heap:
        /// the higher it is, the earlier a coming full collection is announced.
        /// </summary>
        public GCNotifier(IGCObserver observer, int threshold)
        {
            this.observer = observer;

            try
            {
                GC.RegisterForFullGCNotification(threshold, threshold);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is NotImplementedException)
            {
                // The runtime gives no full collection notifications under concurrent GC (nor on Mono).
                LogSessions.Main.LogException("Full GC notifications are not available", ex);
                isDisposed = true;
                return;
            }

            new Thread(WaitForFullGCs) { IsBackground = true, Name = "GCNotifier" }.Start();
        }

        private void WaitForFullGCs()
        {
            while (!isDisposed)
            {
                // Dispose cancels the notification, which ends either wait with Canceled.
                if (GC.WaitForFullGCApproach() != GCNotificationStatus.Succeeded)
                    return;
                observer.OnFullGCApproach();

                if (GC.WaitForFullGCComplete() != GCNotificationStatus.Succeeded)
                    return;
                observer.OnFullGCComplete();
            }
        }

        public void Dispose()
        {
            if (isDisposed)
                return;

            isDisposed = true;
            GC.CancelFullGCNotification();
        }
    }
}
