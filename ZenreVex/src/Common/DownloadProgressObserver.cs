namespace ZenreVex.Common
{
	/// <summary>
	/// Logs how a download goes, where no window shows it (the required update at start-up).
	/// </summary>
	public class DownloadProgressObserver : IDownloadProgressObserver
	{
		private int bytesToDownload;
		private int downloadedBytes;

		public void OnDownloadStarted()
		{
			LogSessions.Main.LogMessage("Download started");
		}

		public void OnDownloadSizeKnown(int bytesToDownloadCount)
		{
			bytesToDownload = bytesToDownloadCount;
			LogSessions.Main.LogMessage($"Downloading {bytesToDownload} bytes");
		}

		public void OnBytesReceived(int bytesCount)
		{
			downloadedBytes += bytesCount;
		}

		public void OnDownloadCompleted()
		{
			LogSessions.Main.LogMessage($"Download completed: {downloadedBytes} of {bytesToDownload} bytes");
		}
	}
}
