using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
	public partial class FilterCheckProxy
	{
		private static readonly Dictionary<HandStrengthOperators, string> ExpressionOperators = new Dictionary<HandStrengthOperators, string>
		{
			{ HandStrengthOperators.And, " && " },
			{ HandStrengthOperators.Or, " || " },
			{ HandStrengthOperators.Not, "!" },
			{ HandStrengthOperators.AndNot, " && !" },
			{ HandStrengthOperators.OrNot, " || !" }
		};

		private HandStrengthProxy handStrength;

		/// <summary>
		/// The card tree as the expression HandStrengthAnalyzer checks: cells are keyed c0c, c1c...
		/// so that no key is part of another, a nested card is bracketed and a Not stands right
		/// before what it negates.
		/// </summary>
		private static HandStrengthProxy ToHandStrengthProxy(HandStrengthCard card)
		{
			var proxy = new HandStrengthProxy();
			proxy.Exression = ToExpression(card, proxy.Cells);
			return proxy;
		}

		private static string ToExpression(HandStrengthCard card, Dictionary<string, HandStrengthCardCell> cells)
		{
			var expression = new StringBuilder();
			foreach (var item in card.Items)
			{
				if (item is HandStrengthCardCell cell)
				{
					string key = "c" + cells.Count + "c";
					cells.Add(key, cell);
					expression.Append(key);
				}
				else if (item is HandStrengthCard nested)
					expression.Append("(").Append(ToExpression(nested, cells)).Append(")");
				else
					expression.Append(ExpressionOperators[((HandStrengthCardOperator)item).Operator]);
			}

			return expression.ToString();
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
			if (!player.IsCardsKnown && (!hs.IsFullPreflopRange || handStrength.Cells.Values.Any(x => x.FlopHandValueMask != 0 || x.TurnHandValueMask != 0 || x.RiverHandValueMask != 0)))
				return false;

			var result = hand.HandStrengthAnalyzer.CheckHandForFilter(handStrength, player.Nickname);
			isCase &= result.Case && (hs.IsFullPreflopRange || hs.PreflopRange[player.PocketCards.GetPreflopCellNmb()]);
			return result.Opp;
		}
	}
}
