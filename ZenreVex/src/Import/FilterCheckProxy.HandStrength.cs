using System.Collections.Generic;
using System.Text;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
	public partial class FilterCheckProxy
	{
		// Each operator's join, and its join in a card under a Not (De Morgan: the card's Or terms
		// are bracketed and joined by And); Not, AndNot and OrNot negate the next item.
		private static readonly Dictionary<HandStrengthOperators, string[]> ExpressionOperators = new Dictionary<HandStrengthOperators, string[]>
		{
			{ HandStrengthOperators.And, new[] { " && ", " || " } },
			{ HandStrengthOperators.Or, new[] { " || ", ") && (" } },
			{ HandStrengthOperators.Not, new[] { "", "" } },
			{ HandStrengthOperators.AndNot, new[] { " && ", " || " } },
			{ HandStrengthOperators.OrNot, new[] { " || ", ") && (" } }
		};

		private HandStrengthProxy handStrength;

		/// <summary>
		/// The card tree as the expression HandStrengthAnalyzer checks: cells are keyed c0c, c1c...
		/// so that no key is part of another, a nested card is bracketed and a Not stands right
		/// before the cell it negates: a Not before a card is pushed down to the card's cells, the
		/// only place HandStrengthAnalyzer reads one for the opportunity.
		/// </summary>
		private static HandStrengthProxy ToHandStrengthProxy(HandStrengthCard card)
		{
			var proxy = new HandStrengthProxy();
			proxy.Exression = ToExpression(card, proxy.Cells);
			return proxy;
		}

		private static string ToExpression(HandStrengthCard card, Dictionary<string, HandStrengthCardCell> cells, bool negated = false)
		{
			var expression = new StringBuilder(negated ? "(" : "");
			bool not = negated;
			foreach (var item in card.Items)
			{
				if (item is HandStrengthCardCell cell)
				{
					string key = "c" + cells.Count + "c";
					cells.Add(key, cell);
					expression.Append(not ? "!" : "").Append(key);
				}
				else if (item is HandStrengthCard nested)
					expression.Append("(").Append(ToExpression(nested, cells, not)).Append(")");
				else
				{
					var op = ((HandStrengthCardOperator)item).Operator;
					expression.Append(ExpressionOperators[op][negated ? 1 : 0]);
					not = negated != (op >= HandStrengthOperators.Not);
				}
			}

			return expression.Append(negated ? ")" : "").ToString();
		}

		/// <summary>
		/// Whether the player's hand gives the filter's hand strength an opportunity; isCase is
		/// kept only when the player's pocket cards are in the preflop range and the card tree is
		/// hit. With a preflop range or a made hand set, unknown cards give no opportunity.
		/// </summary>
		private bool HitsHandStrength(Hand hand, PlayerInHand player, ref bool isCase)
		{
			var hs = Filter.HandStregth;
			if (hs.IsDefault())
				return true;

			handStrength = handStrength ?? ToHandStrengthProxy(hs.Card);
			if (!player.IsCardsKnown && Filter.DependsOnHoleCardsPs())
				return false;

			var result = hand.HandStrengthAnalyzer.CheckHandForFilter(handStrength, player.Nickname);
			isCase &= result.Case && (hs.IsFullPreflopRange || hs.PreflopRange[player.PocketCards.GetPreflopCellNmb()]);
			return result.Opp;
		}
	}
}
