using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// Works out the HandValues flags of hole cards on the board as it stood on a street. The flags
	/// describe how exactly two hole cards combine with the board (so four Omaha hole cards are
	/// tried two at a time), not the best five-card hand: a set on a paired board is still a set.
	/// </summary>
	public static class HandValueEvaluator
	{
		/// <summary>
		/// Preflop, or a street the board has not reached, gives no flags.
		/// </summary>
		public static HandValues GetHandValueMask(List<Card> holeCards, Board board, Streets street)
		{
			HandValues result = 0;
			if (street == Streets.Preflop || board.IsEmptyOnStreet(street))
				return result;

			List<Card> boardCards = new[] { Streets.Flop, Streets.Turn, Streets.River }
				.Where(x => x <= street)
				.SelectMany(x => board.GetStreetCards(x))
				.ToList();

			for (int i = 0; i < holeCards.Count; i++)
			{
				for (int j = i + 1; j < holeCards.Count; j++)
				{
					result |= GetTwoCardsValue(holeCards[i].Rank, holeCards[j].Rank, boardCards);
				}
			}
			return result;
		}

		private static HandValues GetTwoCardsValue(int rank1, int rank2, List<Card> boardCards)
		{
			int onBoard1 = boardCards.Count(x => x.Rank == rank1);
			int onBoard2 = boardCards.Count(x => x.Rank == rank2);
			HandValues result = 0;

			// A pocket pair with one board card of its rank, e.g. 99 on 9-5-2.
			if (rank1 == rank2)
				return onBoard1 == 1 ? HandValues.Set : result;

			// One hole card with a pair of its rank on the board, e.g. A9 on 9-9-2.
			if (onBoard1 == 2 || onBoard2 == 2)
				result |= HandValues.Trips;

			// Each hole card pairs a different board card, e.g. A9 on A-9-2.
			if (onBoard1 == 1 && onBoard2 == 1)
				result |= HandValues.TwoPair;

			return result;
		}
	}
}
