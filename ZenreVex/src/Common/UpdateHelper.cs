using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using ZenreVex.Common.Providers;

namespace ZenreVex.Common
{
	public static class UpdateHelper
	{
		/// <summary>
		/// Downloads the installer of the latest version (ExternalUrlProvider.DownloadUrl) into the
		/// temporary folder and starts it; the program is to shut down after, so the installer can
		/// replace it.
		/// </summary>
		public static async Task DownloadAndUpdate(IDownloadProgressObserver observer)
		{
			string installerPath = Path.Combine(Path.GetTempPath(), "CalsaLiaSetup.exe");
			LogSessions.Main.LogMessage($"Downloading {ExternalUrlProvider.DownloadUrl} to {installerPath}");

			observer.OnDownloadStarted();
			using (WebResponse response = await WebRequest.Create(ExternalUrlProvider.DownloadUrl).GetResponseAsync())
			using (Stream source = response.GetResponseStream())
			using (FileStream installer = File.Create(installerPath))
			{
				if (response.ContentLength >= 0)
					observer.OnDownloadSizeKnown((int)response.ContentLength);

				var buffer = new byte[81920];
				int count;
				while ((count = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
				{
					await installer.WriteAsync(buffer, 0, count);
					observer.OnBytesReceived(count);
				}
			}
			observer.OnDownloadCompleted();

			Process.Start(installerPath);
		}
	}
}
