/*
 * Shows download progress through observer callbacks. OnDownloadSizeKnown and OnBytesReceived only
 * update public byte counters. A DispatcherTimer started in OnDownloadStarted recomputes the
 * percentage and a megabyte description from those counters every 200 ms.
 * PerformingProgresslessOperation stays set from the start until the rounded downloaded size
 * exceeds zero. OnDownloadCompleted stops the timer.
 */
using System;
using System.Windows.Threading;
using Common;

namespace ZenreVex.Common
{
    public class DownloadProgressViewModel : ObservableObject, IDownloadProgressObserver
    {
        #region public properties

        private double progressPercents;

        public double ProgressPercents
        {
            get { return progressPercents; }
            set
            {
                progressPercents = value;
                RaisePropertyChanged("ProgressPercents");
            }
        }

        private string prorgessDescription;

        public string ProrgessDescription
        {
            get { return prorgessDescription; }
            set
            {
                prorgessDescription = value;
                RaisePropertyChanged("ProrgessDescription");
            }
        }

        private bool performingProgresslessOperation;

        public bool PerformingProgresslessOperation
        {
            get { return performingProgresslessOperation; }
            set
            {
                performingProgresslessOperation = value;
                RaisePropertyChanged("PerformingProgresslessOperation");
            }
        }

        public DispatcherTimer _updateProgressTimer;
        public int BytesToDownload;
        public int DownloadedBytes;

        #endregion public properties

        #region private methods

        private void Timer_Tick(object sender, EventArgs e)
        {
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            // Until OnDownloadSizeKnown runs, BytesToDownload is zero, and double division then
            // yields NaN or infinity instead of throwing. For example, 524288 of 1048576 bytes
            // gives 50.
            ProgressPercents = (double)DownloadedBytes / (double)BytesToDownload * 100;

            // The size is rounded to two decimals. For example, 4096 bytes is about 0.0039 MB and
            // rounds to 0, so the flag stays set, while 20480 bytes gives 0.02 and clears it.
            if (GetMbFromByteCount(DownloadedBytes) > 0)
                PerformingProgresslessOperation = false;

            // For example, 1572864 of 3145728 bytes reads "1.5/3 Mb".
            ProrgessDescription = $"{GetMbFromByteCount(DownloadedBytes)}/{GetMbFromByteCount(BytesToDownload)} Mb";
        }

        /// <summary>
        /// Uses megabytes of 1024 × 1024 bytes, rounded to two decimal places.
        /// </summary>
        private double GetMbFromByteCount(int count) => Math.Round(count / 1024.0 / 1024.0, 2);

        #endregion private methods

        #region public methods

        public void OnDownloadStarted()
        {
            PerformingProgresslessOperation = true;

            // Each call creates and starts a new timer on the calling thread's dispatcher, so Tick
            // and the property updates run on that thread.
            _updateProgressTimer = new DispatcherTimer();
            _updateProgressTimer.Interval = TimeSpan.FromMilliseconds(200);
            _updateProgressTimer.Tick += Timer_Tick;
            _updateProgressTimer.Start();
        }

        public void OnDownloadSizeKnown(int bytesToDownloadCount)
        {
            BytesToDownload = bytesToDownloadCount;
        }

        public void OnBytesReceived(int bytesCount)
        {
            // Totals only accumulate and are never reset, so a reused instance continues from its
            // earlier count.
            DownloadedBytes += bytesCount;
        }

        public void OnDownloadCompleted()
        {
            // Stops updates without a final UpdateProgress, so the shown values are those from the
            // last tick.
            _updateProgressTimer.Stop();
        }

        #endregion  public methods
    }
}
