using System.Collections.Generic;

namespace ZenreVex
{
	/// <summary>
	/// What the licence server's answers allow. Until an answer lists a pack as purchased, no pack
	/// is.
	/// </summary>
	public static class LicenseProvider
	{
		public static readonly HashSet<string> PurchasedPacksIds = new HashSet<string>();

		public static bool IsPackPurchased(string packId)
		{
			return packId != null && PurchasedPacksIds.Contains(packId);
		}
	}
}
