using System;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// Made-hand flags of the 2.0 filters.
	/// </summary>
	[Flags]
	public enum HandValues
	{
		/// <summary>
		/// Two pair, trips or a set.
		/// </summary>
		TwoPairOrTrips = 1 << 0
	}
}
