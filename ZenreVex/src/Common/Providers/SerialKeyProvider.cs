using System;
using ZenreVex.Config;

namespace ZenreVex.Common.Providers
{
	public static class SerialKeyProvider
	{
		/// <summary>
		/// The serial key of ConfigLicense; null without one or when it is not in a serial key's
		/// form (a GUID).
		/// </summary>
		public static Guid? SerialKey => Guid.TryParse(ConfigLicense.I.SerialKey, out Guid key) ? key : (Guid?)null;
	}
}
