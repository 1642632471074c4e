using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A playing card. Rank runs from 2 to 14 (ace); the abbreviation is rank then suit, e.g.
    /// "Ah", "Td", "2c".
    /// </summary>
    public class Card
    {
        private const string RankChars = "23456789TJQKA";

        public int Rank { get; }

        public Suits Suit { get; }

        public Card(int rank, Suits suit)
        {
            if (rank < 2 || rank > 14)
                throw new ArgumentOutOfRangeException(nameof(rank), rank, "Card rank must be from 2 to 14");

            Rank = rank;
            Suit = suit;
        }

        /// <summary>
        /// The card of an abbreviation such as "Ah"; throws when it is not a card.
        /// </summary>
        public Card(string abbreviation)
        {
            if (abbreviation == null || abbreviation.Length != 2 || !TryParse(abbreviation[0], abbreviation[1], out Card card))
                throw new ArgumentException($"'{abbreviation}' is not a card", nameof(abbreviation));

            Rank = card.Rank;
            Suit = card.Suit;
        }

        public string Abbreviation => RankChars[Rank - 2] + Suit.ToAbbreviation();

        /// <summary>
        /// Reads a card from its rank char (2-9, T, J, Q, K, A) and suit char (h, s, c, d), in
        /// either case. Returns false and a null card when either char is not a card char.
        /// </summary>
        public static bool TryParse(char rank, char suit, out Card card)
        {
            card = null;

            int rankIndex = RankChars.IndexOf(char.ToUpperInvariant(rank));
            if (rankIndex < 0)
                return false;

            Suits parsedSuit;
            switch (char.ToLowerInvariant(suit))
            {
                case 'h':
                    parsedSuit = Suits.Hearts;
                    break;
                case 's':
                    parsedSuit = Suits.Spades;
                    break;
                case 'c':
                    parsedSuit = Suits.Clubs;
                    break;
                case 'd':
                    parsedSuit = Suits.Diamonds;
                    break;
                default:
                    return false;
            }

            card = new Card(rankIndex + 2, parsedSuit);
            return true;
        }
    }
}
