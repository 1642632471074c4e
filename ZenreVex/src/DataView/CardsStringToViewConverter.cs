/*
 * Turns a card string such as "AhKd" into a horizontal row of card views, either for XAML bindings
 * through the instance Convert or for code through the static one.
 */
using System;
using System.Windows.Controls;
using Common;
using ZenreVex.DataView.Controls;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class CardsStringToViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(((string)value).Trim());
        }

        public static StackPanel Convert(string cardsString)
        {
            StackPanel pokerCardsView = null;
            int startLeftMargin = 0, i = 0;
            CardView cardView;

            cardsString = cardsString.Trim();
            pokerCardsView = new StackPanel { Orientation = Orientation.Horizontal };
            startLeftMargin = 0;

            for (; i < cardsString.Length; i++)
            {
                var rank = cardsString[i];
                if (rank == ' ')
                {
                    startLeftMargin += 8;
                    continue;
                }

                // Each card is a rank character followed by a suit character, so the string must
                // hold two-character cards with only spaces between them.
                i++;
                var suit = cardsString[i];
                // Here i points at the suit, so the first card (i = 1) gets no left margin and
                // later ones get 2 plus 8 for each preceding space: "Ah Kd" gives Kd a margin of
                // 10.
                cardView = new CardView(new Card(rank + suit.ToString()))
                {
                    CardWidth = 20
                }
                    .WithMargin((i > 2 ? 2 : 0) + startLeftMargin, 0, 0, 0);
                startLeftMargin = 0;
                pokerCardsView.Children.Add(cardView);
            }

            return pokerCardsView;
        }
    }
}
