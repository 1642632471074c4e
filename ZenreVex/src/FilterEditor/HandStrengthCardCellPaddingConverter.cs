/*
 * Computes the left indent of a card cell so that cells line up at the deepest tree level. The
 * cell's parent card depth is measured against the whole expression panel when there is one, or
 * else against the deepest card under the root card.
 */
using Common;
using System;
using System.Globalization;
using System.Windows;

namespace ZenreVex.FilterEditor
{
	public class HandStrengthCardCellPaddingConverter : MarkupConverter
    {
		public double IndentPerTreeLevel { get; set; }

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var cardCell = (HandStrengthCardCellViewModel)value;
			var panel = cardCell.FindRootParent<HandStrengthExpressionPanelViewModel>();
			// Example: MaxCardsTreeLevel 3, parent TreeLevel 1 and IndentPerTreeLevel 10 give a
			// left padding of 20, so shallower cards get more indent.
			if (panel != null && cardCell.ParentCard != null)
			{
				return new Thickness((panel.MaxCardsTreeLevel - cardCell.ParentCard.TreeLevel) * this.IndentPerTreeLevel, 0, 0, 0);
			}
			// A cell with no parent card has no depth to measure, so it gets zero padding.
			if (cardCell.ParentCard == null)
			{
				return default(Thickness);
			}
			var rootCard = cardCell.FindRootParent<HandStrengthCardViewModel>();
			if (rootCard == null)
			{
				return default(Thickness);
			}
			return new Thickness((rootCard.GetAllCards().MaxOrDefault(x => x.TreeLevel) - cardCell.ParentCard.TreeLevel) * this.IndentPerTreeLevel, 0, 0, 0);
		}
    }
}
