using System.Reflection;
using ClientServerCommon;

namespace ZenreVex
{
	public static class VersionProvider
	{
		/// <summary>
		/// The version of the running program (CalsaLia.exe), as in 1.2.3.4; the version of ZenreVex
		/// where no program assembly started the process.
		/// </summary>
		public static readonly string VersionString = (Assembly.GetEntryAssembly() ?? typeof(VersionProvider).Assembly).GetName().Version.ToString();

		/// <summary>
		/// The licence server's answer about this version; null until it has come.
		/// </summary>
		public static VersionInfo VersionInfo;
	}
}
