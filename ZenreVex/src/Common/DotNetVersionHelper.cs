using Microsoft.Win32;

namespace ZenreVex.Common
{
	public static class DotNetVersionHelper
	{
		/// <summary>
		/// The Release value of .NET Framework 4.6 RC; every later 4.x has a higher one.
		/// </summary>
		private const int Net46RCRelease = 393273;

		/// <summary>
		/// Whether .NET Framework 4.6 RC or a later 4.x is installed, from the Release value under
		/// NDP\v4\Full in the registry.
		/// </summary>
		public static bool Is46RCOrHigher()
		{
			using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
			using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
			{
				return key?.GetValue("Release") is int release && release >= Net46RCRelease;
			}
		}
	}
}
