using System;

namespace ZenreVex.Model
{
	/// <summary>
	/// Turn texture flags set by BoardToMaskConverter.GetTurnMask: pairing pattern, turn, high and
	/// second card ranks (72 = seven or lower), suits and connectedness.
	/// </summary>
	[Flags]
	public enum TurnBoard : ulong
	{
		xxyz = 1uL << 0,
		xxyy = 1uL << 1,
		xxxy = 1uL << 2,
		xxxx = 1uL << 3,
		TurnCard72 = 1uL << 4,
		TurnCard8 = 1uL << 5,
		TurnCard9 = 1uL << 6,
		TurnCardT = 1uL << 7,
		TurnCardJ = 1uL << 8,
		TurnCardQ = 1uL << 9,
		TurnCardK = 1uL << 10,
		TurnCardA = 1uL << 11,
		TurnIsAnOverCard = 1uL << 12,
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
		AllFourCardsOfOneSuit = 1uL << 28,
		TurnIsTheThirdCardOfSuit = 1uL << 29,
		FourDifferentSuitOnBoard = 1uL << 30,
		AllFourCardsInRow = 1uL << 31,
		AtLeast2CardsWith1Gap = 1uL << 32,
		AllFourCardsInRowWithGap = 1uL << 33,

		/// <summary>
		/// Names of the turn card's rank as the 2.0 filters gave them; each is the same flag as
		/// the TurnCard member of that rank.
		/// </summary>
		Ace = TurnCardA,
		King = TurnCardK,
		Queen = TurnCardQ,
		Jack = TurnCardJ,
		Ten = TurnCardT,
		Nine = TurnCard9,
		Eight = TurnCard8,
		SevenOrLower = TurnCard72
	}
}
