using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player's hole cards in the order they were given, e.g. "AhJs" (two cards for hold'em,
    /// four for omaha).
    /// </summary>
    public class PocketCards
    {
        public List<Card> ListCards { get; }

        /// <summary>
        /// Reads cards such as "AhJs" or "Ah Js".
        /// </summary>
        public PocketCards(string cards)
        {
            ListCards = cards.ReadCards();
            if (ListCards.Count == 0)
                throw new FormatException("Pocket cards can't be empty");
        }

        /// <summary>
        /// The cards written one after another, e.g. "AhJs".
        /// </summary>
        public string AbbreviationAhJs => string.Concat(ListCards.Select(x => x.Abbreviation));

        /// <summary>
        /// Cell of the 13x13 preflop grid, 0 to 168: row * 13 + column, where index 0 is the ace
        /// and 12 the deuce. Pairs lie on the diagonal, suited hands above it (row is the higher
        /// card, e.g. AKs is 1) and offsuit hands below it (column is the higher card, e.g. AKo is
        /// 13). Only two-card hands have a cell.
        /// </summary>
        public int GetPreflopCellNmb()
        {
            if (ListCards.Count != 2)
                throw new InvalidOperationException($"Only two pocket cards map to a preflop cell, not {AbbreviationAhJs}");

            int high = 14 - Math.Max(ListCards[0].Rank, ListCards[1].Rank);
            int low = 14 - Math.Min(ListCards[0].Rank, ListCards[1].Rank);

            return ListCards[0].Suit == ListCards[1].Suit
                ? high * 13 + low
                : low * 13 + high;
        }
    }
}
