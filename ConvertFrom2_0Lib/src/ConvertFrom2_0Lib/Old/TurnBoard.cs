using System;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// Turn texture flags of the 2.0 filters. Members named like those of ZenreVex.Model.TurnBoard
	/// mean the same; A, KJ and TLower give the turn card's rank (KJ: king to jack; TLower: ten or
	/// lower).
	/// </summary>
	[Flags]
	public enum TurnBoard
	{
		xxyz = 1 << 0,
		xxyy = 1 << 1,
		xxxy = 1 << 2,
		xxxx = 1 << 3,
		A = 1 << 4,
		KJ = 1 << 5,
		TLower = 1 << 6,
		TurnIsAnOverCard = 1 << 7,
		AllFourCardsOfOneSuit = 1 << 8,
		TurnIsTheThirdCardOfSuit = 1 << 9,
		FourDifferentSuitOnBoard = 1 << 10
	}
}
