using System;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// Flop texture flags of the 2.0 filters. Members named like those of ZenreVex.Model.FlopBoard
	/// mean the same; the others cover several ranks at once (QJ: a queen or a jack; T8: ten to
	/// eight).
	/// </summary>
	[Flags]
	public enum FlopBoard
	{
		HighCardA = 1 << 0,
		HighCardK = 1 << 1,
		HighCardQJ = 1 << 2,
		HighCardT8 = 1 << 3,
		HighCard98 = 1 << 4,
		HighCard72 = 1 << 5,
		SecondCardK = 1 << 6,
		SecondCardQJ = 1 << 7,
		SecondCardT8 = 1 << 8,
		SecondCard98 = 1 << 9,
		SecondCard72 = 1 << 10,
		ThirdCardQJ = 1 << 11,
		ThirdCardT8 = 1 << 12,
		ThirdCard72 = 1 << 13,
		ThreeOnBoard = 1 << 14,
		AllThreeCardsOfOneSuit = 1 << 15,
		ExactlyTwoCardsOfOneSuit = 1 << 16,
		AllThreeCardsOfDifferrentSuit = 1 << 17
	}
}
