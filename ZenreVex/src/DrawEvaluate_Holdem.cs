/*
 * Detects flush and straight draws for a hold'em hero from the ranks and suits of the hole and
 * board cards. Evaluate first sets the flush flags from suit counts. It then passes sets of four
 * ranks to GetStraightDrawEvaluationResult, which wraps GetStraightOuts and repeats the check with
 * aces counted as 1. Two different single outs found across those sets are promoted to a straight
 * draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex
{
	public class DrawEvaluate_Holdem : IDrawEvaluate
	{
		private List<Card> heroCards;
		private List<Card> boardCards;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DrawEvaluate_Holdem(List<Card> heroCards, List<Card> boardCards)
		{
			this.heroCards = heroCards;
			this.boardCards = boardCards;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DrawEvaluationResult Evaluate()
		{
			DrawEvaluationResult result = new DrawEvaluationResult();
			// With five board cards no draw remains, so an all-false result is returned.
			if (boardCards.Count >= 5) return result;
			string drdSuits = boardCards.GetSuitStr();
			string hrdSuits = heroCards.GetSuitStr();
			if (heroCards.IsSuit())
			{
				// With suited hole cards, two more of that suit on the board make four to a flush,
				// while one more gives only a backdoor draw.
				int count = drdSuits.CountOf(hrdSuits.First());
				if (count == 2)
				{
					result.FlushDraw = true;
				}
				else if (count == 1)
				{
					result.Backdoor = true;
				}
				result.AhighInFDro = heroCards.SingleOrDefault(c => c.Rank == 14) != null;
			}
			else
			{
				foreach (char heroSuit in hrdSuits)
				{
					// With unsuited hole cards only one hole card can help, so the board must hold
					// three of its suit.
					if (drdSuits.CountOf(heroSuit) != 3) continue;
					result.FlushDraw = true;
					result.AhighInFDro = heroCards.SingleOrDefault(c => c.Rank == 14 && c.Suit.ToAbbreviation().Equals(heroSuit.ToString())) != null;
				}
			}
			List<int> tCards = heroCards.Select(card => card.Rank).ToList();
			List<int> bCards = boardCards.Select(card => card.Rank).ToList();

			var intersection = bCards.Intersect(tCards).ToList();
			// When two hole ranks pair the board, or a pocket pair matches it, straight checks are
			// skipped and only the flush findings are returned.
			if (intersection.Count >= 2 || (heroCards.IsPair() && intersection.Count == 1))
			{
				return result;
			}

			if (intersection.Count == 0)
			{
				int gutshotOut = 0;
				// Each pair of board ranks joined with both hole ranks gives four values. Union
				// drops repeats, so a set shorter than four scores nothing in GetStraightOuts.
				foreach (var combo in bCards.GetCombo(2))
				{
					var twoKnownCards = combo.Union(tCards).ToList();
					var comboStraightSearchResult = GetStraightDrawEvaluationResult(twoKnownCards);
					if (comboStraightSearchResult.StraightDraw)
					{
						result.StraightDraw = true;
						result.Gutshot = false;
						return result;
					}
					if (!comboStraightSearchResult.Gutshot) continue;
					// Two combinations that each need a different single card, e.g. outs 7 and 10,
					// together count as a straight draw.
					if (gutshotOut != 0 && gutshotOut != comboStraightSearchResult.GutshotOut)
					{
						result.StraightDraw = true;
						return result;
					}
					gutshotOut = comboStraightSearchResult.GutshotOut;
				}
				if (gutshotOut != 0)
					result.Gutshot = true;
			}
			int aGutshotOut = 0;
			// Each hole rank not paired with the board is then tried with every three board ranks.
			// Unlike the loop above, an open-ended find does not stop this search.
			foreach (int t1Card in tCards.Where(card  => !intersection.Contains(card)))
			{
				foreach (var combo in bCards.GetCombo(3))
				{
					var combination =
					combo.Union(new List<int>
					{
						t1Card
					}).ToList();
					var comboStraightSearchResult = GetStraightDrawEvaluationResult(combination);
					if (comboStraightSearchResult.StraightDraw)
					{
						result.StraightDraw = true;
						result.Gutshot = false;
					}
					if (!comboStraightSearchResult.Gutshot) continue;
					if (aGutshotOut != 0 && aGutshotOut != comboStraightSearchResult.GutshotOut)
					{
						result.StraightDraw = true;
						return result;
					}
					aGutshotOut = comboStraightSearchResult.GutshotOut;
				}
				if(aGutshotOut!=0)
					result.Gutshot = true;
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DrawEvaluationResult GetStraightDrawEvaluationResult(List<int> values)
		{
			DrawEvaluationResult result = new DrawEvaluationResult();
			int gutshotOut = 0;
			int strOut = GetStraightOuts(values, out gutshotOut);
			if (strOut == 2)
			{
				result.StraightDraw = true;
				result.Gutshot = false;
			}
			if (strOut == 1)
			{
				result.Gutshot = true;
				result.GutshotOut = gutshotOut;
			}
			// An ace can also play low, so the check is rerun with every 14 replaced by 1. A low
			// open-ended result overrides the high one, and a low gutshot keeps the out found in
			// the high pass.
			if (values.Contains(14))
			{
				List<int> criColl = values.ToList();
				criColl.RemoveAll(el => el == 14);
				criColl.Add(1);
				DrawEvaluationResult strDrwEvalRes = GetStraightDrawEvaluationResult(criColl);
				if (strDrwEvalRes.StraightDraw)
					return new DrawEvaluationResult { StraightDraw = true };
				if (strDrwEvalRes.Gutshot)
				{
					result.Gutshot = true;
					result.GutshotOut = gutshotOut;
				}
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetStraightOuts(List<int> values, out int gutShoutOut)
		{
			// Counts the ranks that complete a straight for exactly four distinct values: 2 for
			// open-ended, 1 for a single missing card, 0 otherwise. That single card is written to
			// gutShoutOut.
			gutShoutOut = 0;

			if (values.IsDistinct() && values.Count == 4)
			{
				int min = 0;
				int max = 0;
				values.GetMinMax(ref min, ref max);

				if (values.IsInARowForDistinct())
				{
					// A run reaching 14 or 1 can be extended at one end only, so it counts one out
					// and records that end rank.
					if (max == 14 || min == 1)
					{
						gutShoutOut = max == 14 ? 14 : 1;
						return 1;
					}
					else
					{
						return 2;
					}
				}
				int criminalOuts = 0;
				// Each missing rank from one below the lowest value to the highest, kept within 1
				// to 14, is added, tested and removed again. The caller's list is therefore
				// changed only while the loop runs. For example, 5,6,8,9 gains one out, 7.
				for (int i = min - 1; i <= max && i < 15 && i > 0; i++)
				{
					if (!values.Contains(i))
					{
						values.Add(i);
						if (values.IsInARowForDistinct())
						{
							criminalOuts++;
							gutShoutOut = i;
						}
						values.RemoveAt(values.Count - 1);
					}
				}
				// An ace-high set with nothing missing inside its span may still be four cards of
				// the wheel, e.g. 14,2,3,5 needs the 4.
				if (criminalOuts == 0 && max == 14 && min <= 5)
				{
					if (values.All(x => x == 14 || x == 2 || x == 3 || x == 4 || x == 5) )
					{
						gutShoutOut = new[] { 14, 2, 3, 4, 5 }.FirstOrDefault(x => !values.Contains(x));
						return 1;
					}
					return 0;
				}

				return criminalOuts;
			}
			else
			{
				return 0;
			}
		}
	}
}
