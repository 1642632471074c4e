/*
 * Computes the left indent of a card operator so that operators line up at the deepest tree level.
 * The nearest enclosing card gives the depth. It is measured against the panel's
 * MaxCardsTreeLevel, or, when there is no panel, against the deepest card under the root card.
 */
using Common;
using System;
using System.Globalization;
using System.Windows;

namespace ZenreVex.FilterEditor
{
	public class HandStrengthOperatorPaddingConverter : MarkupConverter
    {
		public double IndentPerTreeLevel { get; set; }

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var cardOperator = (HandStrengthCardOperatorViewModel)value;
			var panel = cardOperator.FindRootParent<HandStrengthExpressionPanelViewModel>();
			// FindParent gives the nearest enclosing card, whose TreeLevel sets this operator's
			// depth, while the root card is looked up separately below.
			var card = cardOperator.FindParent<HandStrengthCardViewModel>();
			if (panel != null && card != null)
			{
				return new Thickness((panel.MaxCardsTreeLevel - card.TreeLevel) * this.IndentPerTreeLevel, 0, 0, 0);
			}
			// An operator outside any card gets zero padding.
			if (card == null)
			{
				return default(Thickness);
			}
			var rootCard = cardOperator.FindRootParent<HandStrengthCardViewModel>();
			if (rootCard == null)
			{
				return default(Thickness);
			}
			return new Thickness((rootCard.GetAllCards().MaxOrDefault(x => x.TreeLevel) - card.TreeLevel) * this.IndentPerTreeLevel, 0, 0, 0);
		}
    }
}
