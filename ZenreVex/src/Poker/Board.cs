using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// The community cards in the order they were dealt: none preflop, three on the flop, four on
    /// the turn and five on the river. The texture properties of a street read only the cards dealt
    /// up to that street and are false (or null) when the board has not reached it.
    /// </summary>
    public class Board
    {
        private readonly List<Card> cards;

        /// <summary>
        /// Reads cards written one after another, e.g. "AhKd2c" or "AhKd2cTs"; an empty string is
        /// an empty (preflop) board.
        /// </summary>
        public Board(string boardCards)
        {
            cards = boardCards.ReadCards();

            if (cards.Count != 0 && (cards.Count < 3 || cards.Count > 5))
                throw new ArgumentException($"A board has 0, 3, 4 or 5 cards, not \"{boardCards}\"", nameof(boardCards));
        }

        /// <summary>
        /// The cards in the order they were dealt.
        /// </summary>
        public IReadOnlyList<Card> Cards => cards;

        #region Streets

        /// <summary>
        /// The last street whose cards are on the board.
        /// </summary>
        public Streets LastStreet
        {
            get
            {
                switch (cards.Count)
                {
                    case 3:
                        return Streets.Flop;
                    case 4:
                        return Streets.Turn;
                    case 5:
                        return Streets.River;
                    default:
                        return Streets.Preflop;
                }
            }
        }

        /// <summary>
        /// The whole board, e.g. "AhKd2cTs".
        /// </summary>
        public string BoardStr => GetCardsString(cards.Count);

        /// <summary>
        /// True when the board has fewer cards than the street needs. Preflop is never empty.
        /// </summary>
        public bool IsEmptyOnStreet(Streets street)
        {
            return cards.Count < GetCardsCount(street);
        }

        /// <summary>
        /// The board as it was on the street, e.g. "AhKd2c" for the flop of "AhKd2cTs".
        /// </summary>
        public string GetStreetBoardString(Streets street)
        {
            CheckStreetDealt(street);
            return GetCardsString(GetCardsCount(street));
        }

        /// <summary>
        /// The cards dealt on the street itself: three on the flop, one on the turn or river and
        /// none preflop.
        /// </summary>
        public List<Card> GetStreetCards(Streets street)
        {
            CheckStreetDealt(street);
            switch (street)
            {
                case Streets.Preflop:
                    return new List<Card>();
                case Streets.Flop:
                    return cards.Take(3).ToList();
                default:
                    return new List<Card> { cards[GetCardsCount(street) - 1] };
            }
        }

        /// <summary>
        /// The last board card as of the street: the third flop card, the turn or the river card.
        /// Null preflop.
        /// </summary>
        public Card GetBoardLastCard(Streets street)
        {
            CheckStreetDealt(street);
            return street == Streets.Preflop ? null : cards[GetCardsCount(street) - 1];
        }

        #endregion

        #region Flop

        public Card FlopHighCard => GetDistinctRankCard(3, 0);

        /// <summary>
        /// The card of the second highest rank on the flop; null when fewer than two ranks differ.
        /// </summary>
        public Card FlopSecondCard => GetDistinctRankCard(3, 1);

        /// <summary>
        /// The card of the third highest rank on the flop; null on a paired flop.
        /// </summary>
        public Card FlopThirdCard => GetDistinctRankCard(3, 2);

        public bool IsFlopXXX => HasRankPattern(3, 3);

        /// <summary>
        /// True for a flop with exactly one pair. The indices are positions in the flop sorted by
        /// rank from low to high: paired2CardIndex of the lower card of the pair, paired3CardIndex
        /// of the unpaired card, so a pair below the third card gives the smaller index, e.g. 0
        /// and 2 for 5-5-K.
        /// </summary>
        public bool IsFlopPaired(out int paired2CardIndex, out int paired3CardIndex)
        {
            paired2CardIndex = -1;
            paired3CardIndex = -1;

            if (!HasRankPattern(3, 2, 1))
                return false;

            var sorted = cards.Take(3).Select(x => x.Rank).OrderBy(x => x).ToList();
            if (sorted[0] == sorted[1])
            {
                paired2CardIndex = 0;
                paired3CardIndex = 2;
            }
            else
            {
                paired2CardIndex = 1;
                paired3CardIndex = 0;
            }

            return true;
        }

        public bool IsFlop3f => GetMaxSuitCount(3) == 3;

        /// <summary>
        /// Exactly two flop cards share a suit.
        /// </summary>
        public bool IsFlop2f => GetMaxSuitCount(3) == 2;

        /// <summary>
        /// Rank difference between the highest and the middle flop card; 0 before the flop.
        /// </summary>
        public int GapFlop1 => GetSortedGap(0);

        /// <summary>
        /// Rank difference between the middle and the lowest flop card; 0 before the flop.
        /// </summary>
        public int GapFlop2 => GetSortedGap(1);

        #endregion

        #region Turn

        public Card TurnCard => cards.Count >= 4 ? cards[3] : null;

        /// <summary>
        /// The flop and turn cards; empty before the turn.
        /// </summary>
        public List<Card> TurnBoardCards => cards.Count >= 4 ? cards.Take(4).ToList() : new List<Card>();

        public Card TurnHighCard => GetDistinctRankCard(4, 0);

        /// <summary>
        /// The card of the second highest rank on the turn board; null when all four have one rank.
        /// </summary>
        public Card TurnSecondCard => GetDistinctRankCard(4, 1);

        public bool IsTurnXXYZ => HasRankPattern(4, 2, 1, 1);

        public bool IsTurnXXYY => HasRankPattern(4, 2, 2);

        public bool IsTurnXXXY => HasRankPattern(4, 3, 1);

        public bool IsTurnXXXX => HasRankPattern(4, 4);

        /// <summary>
        /// The turn card is higher than every flop card.
        /// </summary>
        public bool IsTurnOverCard => cards.Count >= 4 && cards.Take(3).All(x => x.Rank < cards[3].Rank);

        public bool IsTurnBoard4f => GetMaxSuitCount(4) == 4;

        public bool IsTurnBoard3f => GetMaxSuitCount(4) == 3;

        /// <summary>
        /// At most two turn board cards share a suit and at least two do.
        /// </summary>
        public bool IsTurn2f => GetMaxSuitCount(4) == 2;

        public bool IsTurnBoardRainbow => GetMaxSuitCount(4) == 1;

        /// <summary>
        /// The four turn board ranks follow each other, e.g. 9-8-7-6 or A-2-3-4.
        /// </summary>
        public bool IsTurnBoard4s => cards.Count >= 4 && HasDistinctRanksWithSpan(4, 4, 3);

        /// <summary>
        /// The four turn board ranks are different and fill five ranks in a row but one, e.g.
        /// 9-8-6-5.
        /// </summary>
        public bool IsTurnBoardInARowWith1Gap => cards.Count >= 4 && HasDistinctRanksWithSpan(4, 4, 4);

        /// <summary>
        /// The smallest rank difference between neighbouring turn board ranks that is not 0; 0
        /// before the turn or when all four have one rank.
        /// </summary>
        public int MinNonZeroGapTurn
        {
            get
            {
                if (cards.Count < 4)
                    return 0;

                var ranks = cards.Take(4).Select(x => x.Rank).Distinct().OrderByDescending(x => x).ToList();
                int min = 0;
                for (int i = 1; i < ranks.Count; i++)
                {
                    int gap = ranks[i - 1] - ranks[i];
                    if (min == 0 || gap < min)
                        min = gap;
                }

                return min;
            }
        }

        #endregion

        #region River

        public Card RiverCard => cards.Count >= 5 ? cards[4] : null;

        public Card RiverHighCard => GetDistinctRankCard(5, 0);

        public Card RiverSecondCard => GetDistinctRankCard(5, 1);

        public bool IsRiverXXYYZ => HasRankPattern(5, 2, 2, 1);

        public bool IsRiverXXXYZ => HasRankPattern(5, 3, 1, 1);

        public bool IsRiverXXXYY => HasRankPattern(5, 3, 2);

        public bool IsRiverXXXXY => HasRankPattern(5, 4, 1);

        /// <summary>
        /// The river card is higher than every card before it.
        /// </summary>
        public bool IsRiverOvercard => cards.Count >= 5 && cards.Take(4).All(x => x.Rank < cards[4].Rank);

        public bool IsRiverBoard5f => GetMaxSuitCount(5) == 5;

        public bool IsRiverBoard4f => GetMaxSuitCount(5) == 4;

        public bool IsRiverBoard3f => GetMaxSuitCount(5) == 3;

        /// <summary>
        /// All five river ranks follow each other, a straight on the board.
        /// </summary>
        public bool IsRiver5s => cards.Count >= 5 && HasDistinctRanksWithSpan(5, 5, 4);

        /// <summary>
        /// Some four different river board ranks follow each other.
        /// </summary>
        public bool IsRiverBoard4s => cards.Count >= 5 && HasDistinctRanksWithSpan(5, 4, 3);

        /// <summary>
        /// Some four different river board ranks fill five ranks in a row but one.
        /// </summary>
        public bool IsRiverBoardInARowWith1Gap => cards.Count >= 5 && HasDistinctRanksWithSpan(5, 4, 4);

        #endregion

        #region Helpers

        private static int GetCardsCount(Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return 0;
                case Streets.Flop:
                    return 3;
                case Streets.Turn:
                    return 4;
                case Streets.River:
                    return 5;
                default:
                    throw new ArgumentOutOfRangeException(nameof(street), street, null);
            }
        }

        private void CheckStreetDealt(Streets street)
        {
            if (IsEmptyOnStreet(street))
                throw new InvalidOperationException($"Board \"{BoardStr}\" has no {street} cards");
        }

        private string GetCardsString(int count)
        {
            return string.Concat(cards.Take(count).Select(x => x.Abbreviation));
        }

        /// <summary>
        /// Among the first count cards, the highest card of the rank that is index-th highest
        /// among the different ranks; null when there are not enough cards or ranks.
        /// </summary>
        private Card GetDistinctRankCard(int count, int index)
        {
            if (cards.Count < count)
                return null;

            return cards.Take(count)
                .GroupBy(x => x.Rank)
                .OrderByDescending(x => x.Key)
                .Skip(index)
                .Select(x => x.First())
                .FirstOrDefault();
        }

        /// <summary>
        /// True when the first count cards have exactly these numbers of cards per rank, largest
        /// group first: 2, 1, 1 is one pair on the turn.
        /// </summary>
        private bool HasRankPattern(int count, params int[] pattern)
        {
            if (cards.Count < count)
                return false;

            return cards.Take(count)
                .GroupBy(x => x.Rank)
                .Select(x => x.Count())
                .OrderByDescending(x => x)
                .SequenceEqual(pattern);
        }

        private int GetMaxSuitCount(int count)
        {
            if (cards.Count < count)
                return 0;

            return cards.Take(count).GroupBy(x => x.Suit).Max(x => x.Count());
        }

        private int GetSortedGap(int index)
        {
            if (cards.Count < 3)
                return 0;

            var ranks = cards.Take(3).Select(x => x.Rank).OrderByDescending(x => x).ToList();
            return ranks[index] - ranks[index + 1];
        }

        /// <summary>
        /// True when some ranksCount different ranks among the first count cards lie within span
        /// of each other (highest minus lowest equals span). An ace also counts as 1, so A-2-3-4
        /// follow each other.
        /// </summary>
        private bool HasDistinctRanksWithSpan(int count, int ranksCount, int span)
        {
            var ranks = new HashSet<int>(cards.Take(count).Select(x => x.Rank));
            if (ranks.Contains(14))
                ranks.Add(1);

            // Every run starts at some rank lo and ends exactly at lo + span.
            foreach (int lo in ranks)
            {
                if (!ranks.Contains(lo + span))
                    continue;

                int inWindow = ranks.Count(x => x >= lo && x <= lo + span);
                if (inWindow == ranksCount)
                    return true;
            }

            return false;
        }

        #endregion
    }
}
