using ClientServerCommon;
using ZenreVex.Config;

namespace ZenreVex.Common.Providers
{
	/// <summary>
	/// Addresses outside the program, as the licence server's version answer gives them.
	/// </summary>
	public static class ExternalUrlProvider
	{
		/// <summary>
		/// Where the installer of the latest version is downloaded from; the setting's until the
		/// version answer names one.
		/// </summary>
		public static string DownloadUrl = ConfigLicense.I.DownloadUrl;

		public static void ReadLinksFromVersionInfo(VersionInfo versionInfo)
		{
			if (!string.IsNullOrWhiteSpace(versionInfo.DownloadUrl))
				DownloadUrl = versionInfo.DownloadUrl;
		}
	}
}
