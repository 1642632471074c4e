/*
 * Turns a Board into three per-street flag masks: one each for the flop, turn and river. Each
 * static method handles its street on its own and returns zero when that street has no cards.
 * Otherwise it ORs together flags for card ranks, pairing pattern, suit count and connectivity,
 * all read from Board properties. No state is shared, so the methods can be called in any order.
 */
using Model = ZenreVex.Model;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex
{
	public class BoardToMaskConverter
	{
		#region Methods

		/// <summary>
		/// Flags from different groups coexist in the result. For example, a rank-10 high card on a
		/// two-suited flop sets both HighCardT and ExactlyTwoCardsOfOneSuit.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Model.FlopBoard GetFlopMask(Board board)
		{
			// With no flop cards the result is the empty mask, so callers see zero rather than a
			// partly filled set.
			if (board.IsEmptyOnStreet(Streets.Flop))
				return 0;
			var mask = default(Model.FlopBoard);

			// Ranks 8 through 14 each get their own flag, and every lower rank shares the
			// HighCard72 bucket.
			switch (board.FlopHighCard.Rank)
			{
				case 8:
					mask |= Model.FlopBoard.HighCard8;
					break;
				case 9:
					mask |= Model.FlopBoard.HighCard9;
					break;
				case 10:
					mask |= Model.FlopBoard.HighCardT;
					break;
				case 11:
					mask |= Model.FlopBoard.HighCardJ;
					break;
				case 12:
					mask |= Model.FlopBoard.HighCardQ;
					break;
				case 13:
					mask |= Model.FlopBoard.HighCardK;
					break;
				case 14:
					mask |= Model.FlopBoard.HighCardA;
					break;
				default:
					mask |= Model.FlopBoard.HighCard72;
					break;
			}

			// The second and third cards are null-checked before use, unlike the high card, so a
			// null card adds no rank flag.
			if (board.FlopSecondCard != null)
			{
				var secondCardRank = board.FlopSecondCard.Rank;
				switch (secondCardRank)
				{
					case 8:
						mask |= Model.FlopBoard.SecondCard8;
						break;
					case 9:
						mask |= Model.FlopBoard.SecondCard9;
						break;
					case 10:
						mask |= Model.FlopBoard.SecondCardT;
						break;
					case 11:
						mask |= Model.FlopBoard.SecondCardJ;
						break;
					case 12:
						mask |= Model.FlopBoard.SecondCardQ;
						break;
					case 13:
						mask |= Model.FlopBoard.SecondCardK;
						break;
					default:
						mask |= Model.FlopBoard.SecondCard72;
						break;
				}
			}

			if (board.FlopThirdCard != null)
			{
				// Only ranks 8 to 12 have their own flag here, and every other rank sets
				// ThirdCard72.
				switch (board.FlopThirdCard.Rank)
				{
					case 8:
						mask |= Model.FlopBoard.ThirdCard8;
						break;
					case 9:
						mask |= Model.FlopBoard.ThirdCard9;
						break;
					case 10:
						mask |= Model.FlopBoard.ThirdCardT;
						break;
					case 11:
						mask |= Model.FlopBoard.ThirdCardJ;
						break;
					case 12:
						mask |= Model.FlopBoard.ThirdCardQ;
						break;
					default:
						mask |= Model.FlopBoard.ThirdCard72;
						break;
				}
			}

			// Trips are tested before the pair check, so a three-of-a-kind flop never also gets a
			// paired flag.
			if (board.IsFlopXXX)
			{
				mask |= Model.FlopBoard.ThreeOnBoard;
			}
			else if (board.IsFlopPaired(out var paired2CardIndex, out var paired3CardIndex))
			{
				// The pair's position picks the flag. When the two returned indexes are in
				// ascending order the pair is marked below the third card, and otherwise above it.
				if (paired2CardIndex < paired3CardIndex)
				{
					mask |= Model.FlopBoard.BoardPairedBelowThirdCard;
				}
				else
				{
					mask |= Model.FlopBoard.BoardPairedAboveThirdCard;
				}
			}

			// Exactly one suit flag is always set, since the final else catches every flop that is
			// neither three- nor two-suited.
			if (board.IsFlop3f)
				mask |= Model.FlopBoard.AllThreeCardsOfOneSuit;
			else if (board.IsFlop2f)
				mask |= Model.FlopBoard.ExactlyTwoCardsOfOneSuit;
			else
				mask |= Model.FlopBoard.AllThreeCardsOfDifferrentSuit;

			var gap1 = board.GapFlop1;
			var gap2 = board.GapFlop2;
			// When both gaps are zero the method returns early. It keeps the pairing and suit
			// flags already set but adds no connectivity flags.
			if (gap1 == 0 && gap2 == 0)
				return mask;
			// These tests are not exclusive. Gaps 1 and 2 set CardsAreInARow1Gap,
			// AnyTwoCardsAreConnected and TwoCardsAreGapped together, while gaps 1 and 1 set
			// AllThreeCardsInARow and AnyTwoCardsAreConnected.
			if (gap1 == 1 && gap2 == 1)
				mask |= Model.FlopBoard.AllThreeCardsInARow;
			if (gap1 == 1 && gap2 == 2 || gap1 == 2 && gap2 == 1)
				mask |= Model.FlopBoard.CardsAreInARow1Gap;
			if (gap1 == 1 && gap2 == 3 || gap1 == 3 && gap2 == 1 || gap1 == 2 && gap2 == 2)
				mask |= Model.FlopBoard.CardsAreInARow2Gap;
			if (gap1 == 1 || gap2 == 1)
				mask |= Model.FlopBoard.AnyTwoCardsAreConnected;
			if (gap1 == 2 || gap2 == 2)
				mask |= Model.FlopBoard.TwoCardsAreGapped;

			return mask;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Model.TurnBoard GetTurnMask(Board board)
		{
			// An empty turn yields zero, matching the flop behaviour.
			if (board.IsEmptyOnStreet(Streets.Turn))
				return 0;
			var mask = default(Model.TurnBoard);

			// The pairing patterns are tried in this order and only the first match is set. A turn
			// matching none of them gets no pairing flag.
			if (board.IsTurnXXYZ)
				mask |= Model.TurnBoard.xxyz;
			else if (board.IsTurnXXYY)
				mask |= Model.TurnBoard.xxyy;
			else if (board.IsTurnXXXY)
				mask |= Model.TurnBoard.xxxy;
			else if (board.IsTurnXXXX)
				mask |= Model.TurnBoard.xxxx;

			switch (board.TurnCard.Rank)
			{
				case 8:
					mask |= Model.TurnBoard.TurnCard8;
					break;
				case 9:
					mask |= Model.TurnBoard.TurnCard9;
					break;
				case 10:
					mask |= Model.TurnBoard.TurnCardT;
					break;
				case 11:
					mask |= Model.TurnBoard.TurnCardJ;
					break;
				case 12:
					mask |= Model.TurnBoard.TurnCardQ;
					break;
				case 13:
					mask |= Model.TurnBoard.TurnCardK;
					break;
				case 14:
					mask |= Model.TurnBoard.TurnCardA;
					break;
				default:
					mask |= Model.TurnBoard.TurnCard72;
					break;
			}

			// The overcard flag is added on top of the turn card's own rank flag, not instead of
			// it.
			if (board.IsTurnOverCard)
				mask |= Model.TurnBoard.TurnIsAnOverCard;

			switch (board.TurnHighCard.Rank)
			{
				case 8:
					mask |= Model.TurnBoard.HighCard8;
					break;
				case 9:
					mask |= Model.TurnBoard.HighCard9;
					break;
				case 10:
					mask |= Model.TurnBoard.HighCardT;
					break;
				case 11:
					mask |= Model.TurnBoard.HighCardJ;
					break;
				case 12:
					mask |= Model.TurnBoard.HighCardQ;
					break;
				case 13:
					mask |= Model.TurnBoard.HighCardK;
					break;
				case 14:
					mask |= Model.TurnBoard.HighCardA;
					break;
				default:
					mask |= Model.TurnBoard.HighCard72;
					break;
			}

			if (board.TurnSecondCard != null)
			{
				var secondCardRank = board.TurnSecondCard.Rank;
				switch (secondCardRank)
				{
					case 8:
						mask |= Model.TurnBoard.SecondCard8;
						break;
					case 9:
						mask |= Model.TurnBoard.SecondCard9;
						break;
					case 10:
						mask |= Model.TurnBoard.SecondCardT;
						break;
					case 11:
						mask |= Model.TurnBoard.SecondCardJ;
						break;
					case 12:
						mask |= Model.TurnBoard.SecondCardQ;
						break;
					case 13:
						mask |= Model.TurnBoard.SecondCardK;
						break;
					default:
						mask |= Model.TurnBoard.SecondCard72;
						break;
				}
			}

			// At most one suit flag is set. TurnIsTheThirdCardOfSuit needs a two-suited flop plus
			// a three-suited turn board, and boards meeting none of the three tests get no suit
			// flag.
			if (board.IsTurnBoard4f)
				mask |= Model.TurnBoard.AllFourCardsOfOneSuit;
			else if (board.IsFlop2f && board.IsTurnBoard3f)
				mask |= Model.TurnBoard.TurnIsTheThirdCardOfSuit;
			else if (board.IsTurnBoardRainbow)
				mask |= Model.TurnBoard.FourDifferentSuitOnBoard;

			if (board.IsTurnBoard4s)
				mask |= Model.TurnBoard.AllFourCardsInRow;

			// Treats the ace as low. The board counts as a wheel board when every rank is 14, 5,
			// 4, 3 or 2 and no rank repeats, as with 14-5-3-2.
			var isWheelBoard = board.TurnBoardCards.All(x => x.Rank == 14 || x.Rank == 5 || x.Rank == 4 || x.Rank == 3 || x.Rank == 2)
				&& board.TurnBoardCards.Select(y => y.Rank).ToList().IsDistinct();
			// Because && binds tighter than ||, the flag needs either a smallest non-zero gap of 1
			// or 2, or a wheel board. A zero minimum gap is excluded from the first test. A
			// 14-5-3-2 board qualifies through the wheel test even though 14 and 5 are far apart
			// by value.
			if (board.MinNonZeroGapTurn != 0 && board.MinNonZeroGapTurn <= 2 || isWheelBoard)
				mask |= Model.TurnBoard.AtLeast2CardsWith1Gap;

			if (board.IsTurnBoardInARowWith1Gap)
				mask |= Model.TurnBoard.AllFourCardsInRowWithGap;

			return mask;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Model.RiverBoard GetRiverMask(Board board)
		{
			if (board.IsEmptyOnStreet(Streets.River))
				return 0;
			var mask = default(Model.RiverBoard);

			// As on the turn, only the first matching pairing pattern is set.
			if (board.IsRiverXXYYZ)
				mask |= Model.RiverBoard.xxyyz;
			else if (board.IsRiverXXXYZ)
				mask |= Model.RiverBoard.xxxyz;
			else if (board.IsRiverXXXYY)
				mask |= Model.RiverBoard.xxxyy;
			else if (board.IsRiverXXXXY)
				mask |= Model.RiverBoard.xxxxy;

			if (board.IsRiverOvercard)
			{
				mask |= Model.RiverBoard.RiverIsOvercard;
			}

			var riverCardRank = board.RiverCard.Rank;
			switch (riverCardRank)
			{
				case 8:
					mask |= Model.RiverBoard.RiverCard8;
					break;
				case 9:
					mask |= Model.RiverBoard.RiverCard9;
					break;
				case 10:
					mask |= Model.RiverBoard.RiverCardT;
					break;
				case 11:
					mask |= Model.RiverBoard.RiverCardJ;
					break;
				case 12:
					mask |= Model.RiverBoard.RiverCardQ;
					break;
				case 13:
					mask |= Model.RiverBoard.RiverCardK;
					break;
				case 14:
					mask |= Model.RiverBoard.RiverCardA;
					break;
				default:
					mask |= Model.RiverBoard.RiverCard72;
					break;
			}

			var highCardRank = board.RiverHighCard.Rank;
			switch (highCardRank)
			{
				case 8:
					mask |= Model.RiverBoard.HighCard8;
					break;
				case 9:
					mask |= Model.RiverBoard.HighCard9;
					break;
				case 10:
					mask |= Model.RiverBoard.HighCardT;
					break;
				case 11:
					mask |= Model.RiverBoard.HighCardJ;
					break;
				case 12:
					mask |= Model.RiverBoard.HighCardQ;
					break;
				case 13:
					mask |= Model.RiverBoard.HighCardK;
					break;
				case 14:
					mask |= Model.RiverBoard.HighCardA;
					break;
				default:
					mask |= Model.RiverBoard.HighCard72;
					break;
			}

			// Unlike the flop and turn, RiverCard, RiverHighCard and RiverSecondCard are read
			// without null checks. A non-empty river board must therefore supply all three.
			var secondCardRank = board.RiverSecondCard.Rank;
			switch (secondCardRank)
			{
				case 8:
					mask |= Model.RiverBoard.SecondCard8;
					break;
				case 9:
					mask |= Model.RiverBoard.SecondCard9;
					break;
				case 10:
					mask |= Model.RiverBoard.SecondCardT;
					break;
				case 11:
					mask |= Model.RiverBoard.SecondCardJ;
					break;
				case 12:
					mask |= Model.RiverBoard.SecondCardQ;
					break;
				case 13:
					mask |= Model.RiverBoard.SecondCardK;
					break;
				default:
					mask |= Model.RiverBoard.SecondCard72;
					break;
			}

			// The five- and four-flush checks are separate ifs, so both flags are set whenever
			// both properties report true.
			if (board.IsRiverBoard5f)
			{
				mask |= Model.RiverBoard.FiveFlushCardOnBoard;
			}

			if (board.IsRiverBoard4f)
			{
				mask |= Model.RiverBoard.FourFlushCardsOnBoard;
			}

			// Marks the river as bringing the third card of a suit. This needs an earlier street
			// with two of a suit, a turn board not yet three-suited, and a river board that is.
			if (board.IsFlop2f || board.IsTurn2f)
			{
				if (!board.IsTurnBoard3f && board.IsRiverBoard3f)
				{
					mask |= Model.RiverBoard.ThirdCardToFlush;
				}
			}

			// The straight, gapped-row and four-in-a-row flags are each tested independently and
			// can combine in the returned mask.
			if (board.IsRiver5s)
			{
				mask |= Model.RiverBoard.StraightOnBoard;
			}

			if (board.IsRiverBoardInARowWith1Gap)
			{
				mask |= Model.RiverBoard.FourCardInRowWith1Gap;
			}

			if (board.IsRiverBoard4s)
			{
				mask |= Model.RiverBoard.FourCardsInARow;
			}

			return mask;
		}

		#endregion
	}
}
