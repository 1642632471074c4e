using System;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// River texture flags of the 2.0 filters. Members named like those of
	/// ZenreVex.Model.RiverBoard mean the same; A, KJ and TLower give the river card's rank (KJ:
	/// king to jack; TLower: ten or lower).
	/// </summary>
	[Flags]
	public enum RiverBoard
	{
		xxyyz = 1 << 0,
		xxxyz = 1 << 1,
		xxxyy = 1 << 2,
		xxxxy = 1 << 3,
		A = 1 << 4,
		KJ = 1 << 5,
		TLower = 1 << 6,
		RiverIsOvercard = 1 << 7,
		FiveFlushCardOnBoard = 1 << 8,
		FourFlushCardsOnBoard = 1 << 9,
		ThirdCardToFlush = 1 << 10,
		StraightOnBoard = 1 << 11
	}
}
