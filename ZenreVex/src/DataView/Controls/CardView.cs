/*
 * Draws one playing card as a rounded tile. The suit picks the background colour from
 * ConfigHandView, and the rank letter is centred on it in white. The tile and its letter scale
 * together from one width, which is first taken from the config.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.DataView.Controls
{
    /// <summary>
    /// One card: its rank on a tile of its suit's colour (ConfigHandView), CardWidth wide.
    /// </summary>
    public class CardView : Border
    {
        private readonly TextBlock rankTextBlock;

        public CardView(Card card)
        {
            Card = card;
            CornerRadius = new CornerRadius(2);
            Background = GetSuitColor(card.Suit).ToBrush();
            // The text block must exist before CardWidth is set below, because the setter sizes
            // its font.
            Child = rankTextBlock = new TextBlock
            {
                Text = card.Abbreviation.Substring(0, 1),
                Foreground = Brushes.White,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            CardWidth = ConfigHandView.I.CardsWidth;
        }

        public Card Card { get; }

        /// <summary>
        /// Height and font size follow the width: a card 20 wide is 26 high, with a 13-point
        /// letter.
        /// </summary>
        public double CardWidth
        {
            get { return Width; }
            set
            {
                Width = value;
                Height = value * 1.3;
                rankTextBlock.FontSize = value * 0.65;
            }
        }

        private static string GetSuitColor(Suits suit)
        {
            switch (suit)
            {
                case Suits.Hearts:
                    return ConfigHandView.I.HeartsColor;
                case Suits.Spades:
                    return ConfigHandView.I.SpadesColor;
                case Suits.Clubs:
                    return ConfigHandView.I.ClubsColor;
                // Any suit other than hearts, spades or clubs takes the diamonds colour.
                default:
                    return ConfigHandView.I.DiamondsColor;
            }
        }
    }
}
