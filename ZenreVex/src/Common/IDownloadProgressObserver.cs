namespace ZenreVex.Common
{
    /// <summary>
    /// Told by a download as it goes: start, total size once known, each received chunk, end.
    /// </summary>
    public interface IDownloadProgressObserver
    {
        void OnDownloadStarted();

        void OnDownloadSizeKnown(int bytesToDownloadCount);

        void OnBytesReceived(int bytesCount);

        void OnDownloadCompleted();
    }
}
