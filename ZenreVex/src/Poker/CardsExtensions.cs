using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenreVex.Poker
{
    public static class CardsExtensions
    {
        /// <summary>
        /// Reads cards written one after another, e.g. "AhKd2c"; spaces between cards are
        /// skipped. Throws FormatException on anything that is not a card.
        /// </summary>
        public static List<Card> ReadCards(this string cards)
        {
            if (cards == null)
                throw new ArgumentNullException(nameof(cards));

            var result = new List<Card>();
            int i = 0;
            while (i < cards.Length)
            {
                if (cards[i] == ' ')
                {
                    i++;
                    continue;
                }

                if (i + 1 >= cards.Length || !Card.TryParse(cards[i], cards[i + 1], out Card card))
                    throw new FormatException($"Can't read cards from \"{cards}\" at position {i}");

                result.Add(card);
                i += 2;
            }

            return result;
        }

        /// <summary>
        /// The cards of a card string as ReadCards reads them; null when the string is null or
        /// holds anything that is not a card.
        /// </summary>
        public static List<Card> GetCards(this string cards)
        {
            if (cards == null)
                return null;

            try
            {
                return cards.ReadCards();
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Puts separator between the two-char cards of a card string: "AhKd" gives "Ah Kd".
        /// </summary>
        public static string SplitCards(this string cards, string separator)
        {
            var sb = new StringBuilder(cards.Length + cards.Length / 2 * separator.Length);
            for (int i = 0; i < cards.Length; i += 2)
            {
                if (i > 0)
                    sb.Append(separator);
                sb.Append(cards, i, Math.Min(2, cards.Length - i));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The suit chars of the cards in their order, e.g. "hhd" for Ah Kh 2d.
        /// </summary>
        public static string GetSuitStr(this IEnumerable<Card> cards)
        {
            return string.Concat(cards.Select(x => x.Suit.ToAbbreviation()));
        }

        /// <summary>
        /// True when there are at least two cards and all have one suit.
        /// </summary>
        public static bool IsSuit(this IList<Card> cards)
        {
            return cards.Count >= 2 && cards.All(x => x.Suit == cards[0].Suit);
        }

        /// <summary>
        /// True when there are at least two cards and all have one rank.
        /// </summary>
        public static bool IsPair(this IList<Card> cards)
        {
            return cards.Count >= 2 && cards.All(x => x.Rank == cards[0].Rank);
        }

        public static string ToAbbreviation(this Suits suit)
        {
            switch (suit)
            {
                case Suits.Hearts:
                    return "h";
                case Suits.Spades:
                    return "s";
                case Suits.Clubs:
                    return "c";
                case Suits.Diamonds:
                    return "d";
                default:
                    throw new ArgumentOutOfRangeException(nameof(suit), suit, null);
            }
        }
    }
}
