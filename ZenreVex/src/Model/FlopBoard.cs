using System;

namespace ZenreVex.Model
{
	/// <summary>
	/// Flop texture flags set by BoardToMaskConverter.GetFlopMask: rank of the high, second and third
	/// card (72 = seven or lower), pairing, suits and connectedness.
	/// </summary>
	[Flags]
	public enum FlopBoard : ulong
	{
		HighCard72 = 1uL << 0,
		HighCard8 = 1uL << 1,
		HighCard9 = 1uL << 2,
		HighCardT = 1uL << 3,
		HighCardJ = 1uL << 4,
		HighCardQ = 1uL << 5,
		HighCardK = 1uL << 6,
		HighCardA = 1uL << 7,
		SecondCard72 = 1uL << 8,
		SecondCard8 = 1uL << 9,
		SecondCard9 = 1uL << 10,
		SecondCardT = 1uL << 11,
		SecondCardJ = 1uL << 12,
		SecondCardQ = 1uL << 13,
		SecondCardK = 1uL << 14,
		ThirdCard72 = 1uL << 15,
		ThirdCard8 = 1uL << 16,
		ThirdCard9 = 1uL << 17,
		ThirdCardT = 1uL << 18,
		ThirdCardJ = 1uL << 19,
		ThirdCardQ = 1uL << 20,
		ThreeOnBoard = 1uL << 21,
		BoardPairedBelowThirdCard = 1uL << 22,
		BoardPairedAboveThirdCard = 1uL << 23,
		AllThreeCardsOfOneSuit = 1uL << 24,
		ExactlyTwoCardsOfOneSuit = 1uL << 25,
		AllThreeCardsOfDifferrentSuit = 1uL << 26,
		AllThreeCardsInARow = 1uL << 27,
		CardsAreInARow1Gap = 1uL << 28,
		CardsAreInARow2Gap = 1uL << 29,
		AnyTwoCardsAreConnected = 1uL << 30,
		TwoCardsAreGapped = 1uL << 31
	}
}
