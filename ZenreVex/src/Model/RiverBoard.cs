using System;

namespace ZenreVex.Model
{
	/// <summary>
	/// River texture flags set by BoardToMaskConverter.GetRiverMask: pairing pattern, river, high and
	/// second card ranks (72 = seven or lower), flush and straight patterns.
	/// </summary>
	[Flags]
	public enum RiverBoard : ulong
	{
		xxyyz = 1uL << 0,
		xxxyz = 1uL << 1,
		xxxyy = 1uL << 2,
		xxxxy = 1uL << 3,
		RiverIsOvercard = 1uL << 4,
		RiverCard72 = 1uL << 5,
		RiverCard8 = 1uL << 6,
		RiverCard9 = 1uL << 7,
		RiverCardT = 1uL << 8,
		RiverCardJ = 1uL << 9,
		RiverCardQ = 1uL << 10,
		RiverCardK = 1uL << 11,
		RiverCardA = 1uL << 12,
		HighCard72 = 1uL << 13,
		HighCard8 = 1uL << 14,
		HighCard9 = 1uL << 15,
		HighCardT = 1uL << 16,
		HighCardJ = 1uL << 17,
		HighCardQ = 1uL << 18,
		HighCardK = 1uL << 19,
		HighCardA = 1uL << 20,
		SecondCard72 = 1uL << 21,
		SecondCard8 = 1uL << 22,
		SecondCard9 = 1uL << 23,
		SecondCardT = 1uL << 24,
		SecondCardJ = 1uL << 25,
		SecondCardQ = 1uL << 26,
		SecondCardK = 1uL << 27,
		FiveFlushCardOnBoard = 1uL << 28,
		FourFlushCardsOnBoard = 1uL << 29,
		ThirdCardToFlush = 1uL << 30,
		StraightOnBoard = 1uL << 31,
		FourCardInRowWith1Gap = 1uL << 32,
		FourCardsInARow = 1uL << 33,

		/// <summary>
		/// Names of the river card's rank as the 2.0 filters gave them; each is the same flag as
		/// the RiverCard member of that rank.
		/// </summary>
		Ace = RiverCardA,
		King = RiverCardK,
		Queen = RiverCardQ,
		Jack = RiverCardJ,
		Ten = RiverCardT,
		Nine = RiverCard9,
		Eight = RiverCard8,
		SevenOrLower = RiverCard72
	}
}
