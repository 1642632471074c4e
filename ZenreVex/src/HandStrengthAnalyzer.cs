/*
 * Precomputes hand-value and board-texture masks for flop, turn and river for each player of a
 * hand, keyed by nickname, and tests filter expressions against them. A filter is a boolean
 * expression whose cell keys are replaced by each cell's result as text before
 * HandStrengthExpressionHelper evaluates it. HitCase gives a plain yes or no. Compare also returns
 * Opp, a looser result that can hold on board texture alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex {
	public class HandStrengthAnalyzer
	{
		/// <summary>
		/// One entry per nickname; a repeated nickname keeps the last player's masks.
		/// </summary>
		private readonly Dictionary<string, HandHsMask> handMasks;

		/// <summary>
		/// Takes the hand values and board textures of every player of the hand, street by street.
		/// </summary>
		public HandStrengthAnalyzer(Hand hand)
		{
			handMasks = new Dictionary<string, HandHsMask>();
			foreach (var player in hand.Players)
			{
				handMasks[player.Nickname] = new HandHsMask
				{
					FlopHandValueMask = GetHandValues(Streets.Flop, player, hand.Board),
					TurnHandValueMask = GetHandValues(Streets.Turn, player, hand.Board),
					RiverHandValueMask = GetHandValues(Streets.River, player, hand.Board),
					FlopBoardMask = BoardToMaskConverter.GetFlopMask(hand.Board),
					TurnBoardMask = BoardToMaskConverter.GetTurnMask(hand.Board),
					RiverBoardMask = BoardToMaskConverter.GetRiverMask(hand.Board)
				};
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CaseOpp CheckHandForFilter(HandStrengthProxy hsProxy, string nickname)
		{
			// The indexer throws when the nickname has no entry, unlike HitsCase.
			HandHsMask handMask = this.handMasks[nickname];
			var result = Compare(hsProxy, handMask);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool HitsCase(HandStrengthProxy hsProxy, string nickname)
		{
			HandHsMask handMask;
			if (!this.handMasks.TryGetValue(nickname, out handMask))
			{
				// A player without masks passes only a filter whose expression is the empty
				// string. A null expression fails here, though HitCase would accept it.
				return hsProxy.Exression == string.Empty;
			}
			return HitCase(hsProxy, this.handMasks[nickname]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private HandValues GetHandValues(Streets street, PlayerInHand player, Board board)
		{
			HandValues result = default(HandValues);
			// Players whose cards are not known get default(HandValues) instead of an evaluated
			// mask.
			return (!player.IsCardsKnown)
				? result
				: HandValueEvaluator.GetHandValueMask(player.PocketCards.ListCards, board, street);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CaseOpp Compare(HandStrengthProxy hsProxy, HandHsMask handMask)
		{
			string text = hsProxy.Exression;
			string expression = hsProxy.Exression;
			var cells = hsProxy.Cells;
			foreach (var pair in cells) {
				// Two copies of the expression are built: text receives each cell's Case and
				// expression receives its Opp.
				CaseOpp cellResult = Compare(pair.Value, handMask);
				text = text.Replace(pair.Key, cellResult.Case.ToString());
				// For a cell that needs a board hit, a negated key whose Opp is true becomes False
				// rather than being negated.
				if (pair.Value.RequiresBoardHit && expression.Contains("!" + pair.Key) && cellResult.Opp) {
					expression = expression.Replace("!" + pair.Key, false.ToString());
					continue;
				}
				expression = expression.Replace(pair.Key, cellResult.Opp.ToString());
			}
			// Any other negated cell whose Opp is true is read as True, so negation never rules a
			// hand out of the Opp result.
			expression = expression.Replace("!True", true.ToString());
			bool hit = HandStrengthExpressionHelper.Evaluate(text);
			// Opp is true whenever Case is, and otherwise comes from the Opp copy.
			bool cell_Opp = hit || HandStrengthExpressionHelper.Evaluate(expression);
			return new CaseOpp {
				Case = hit,
				Opp = cell_Opp
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitCase(HandStrengthProxy hsProxy, HandHsMask handMask)
		{
			string expression = hsProxy.Exression;
			// An empty or null filter matches every hand.
			if (string.IsNullOrEmpty(expression))
			{
				return true;
			}
			if (hsProxy.IsSingleCellExpression)
			{
				var cell = hsProxy.Cells.First();
				return HitCase(cell.Value, handMask);
			}
			foreach (KeyValuePair<string, HandStrengthCardCell> pair in hsProxy.Cells)
			{
				expression = expression.Replace(pair.Key, (HitCase(pair.Value, handMask)).ToString());
			}
			return HandStrengthExpressionHelper.Evaluate(expression);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitCase(HandStrengthCardCell filterCellMask, HandHsMask handMask)
		{
			// A zero filter mask leaves that street unconstrained. Otherwise the player's mask
			// must share at least one bit with it.
			if (filterCellMask.FlopHandValueMask != 0u && (handMask.FlopHandValueMask & filterCellMask.FlopHandValueMask) <= 0u)
			{
				return false;
			}
			if (filterCellMask.TurnHandValueMask != 0u && (handMask.TurnHandValueMask & filterCellMask.TurnHandValueMask) <= 0u)
			{
				return false;
			}
			if (filterCellMask.RiverHandValueMask != 0u && (handMask.RiverHandValueMask & filterCellMask.RiverHandValueMask) <= 0u)
			{
				return false;
			}
			return CompareBoard(filterCellMask, handMask);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CaseOpp Compare(HandStrengthCardCell filterCellMask, HandHsMask handMask)
		{
			bool hit = false;

			if ((filterCellMask.FlopHandValueMask == 0u || (handMask.FlopHandValueMask & filterCellMask.FlopHandValueMask) > 0u)
				&& (filterCellMask.TurnHandValueMask == 0u || (handMask.TurnHandValueMask & filterCellMask.TurnHandValueMask) > 0u)
				&& (filterCellMask.RiverHandValueMask == 0u || (handMask.RiverHandValueMask & filterCellMask.RiverHandValueMask) > 0u))
			{
				hit = CompareBoard(filterCellMask, handMask);
			}
			return new CaseOpp
			{
				Case = hit,
				Opp = (hit || (((filterCellMask.FlopHandValueMask == 0u && filterCellMask.TurnHandValueMask == 0u && filterCellMask.RiverHandValueMask == 0u) || handMask.FlopHandValueMask > 0u) && CompareBoard(filterCellMask, handMask)))
			};
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CompareBoard(HandStrengthCardCell filterCellMask, HandHsMask handMask)
		{
			// Flop and turn textures must overlap the filter's whenever the filter sets them. The
			// river passes on overlap, or when the filter sets no river mask.
			if ((handMask.FlopBoardMask & filterCellMask.FlopBoardMask) == 0uL && filterCellMask.FlopBoardMask != 0uL)
				return false;
			if ((handMask.TurnBoardMask & filterCellMask.TurnBoardMask) == 0uL && filterCellMask.TurnBoardMask != 0uL)
				return false;
			if ((handMask.RiverBoardMask & filterCellMask.RiverBoardMask) != 0uL)
				return true;
			return filterCellMask.RiverBoardMask == 0uL;
		}
	}
}
