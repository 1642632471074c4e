using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// What each player can expect to take from the pots when the rest of the board is dealt with
    /// every player's cards known. Every possible rest of the board is dealt when that is cheap
    /// enough; otherwise a fixed-seed sample of deals is used, so the result is always the same for
    /// the same cards.
    /// </summary>
    public static class AllInEquityCalculator
    {
        /// <summary>
        /// Upper bound of ranked hands for dealing every rest of the board; a heads-up hold'em
        /// all-in before the flop (1.7 million deals) stays within it.
        /// </summary>
        private const long MaxRankedHands = 6000000;

        private const int SampleSeed = 20240611;

        /// <summary>
        /// Average winnings per player over the deals of the missing board cards. pocketCards[i] is
        /// null for players who do not contest the pots; every contesting player needs known
        /// cards. deadCards are cards known to be out of the deck, such as mucked cards shown.
        /// </summary>
        public static double[] GetExpectedWinnings(SidePots pots, IList<PocketCards> pocketCards, IList<Card> board, IEnumerable<Card> deadCards, bool isOmaha)
        {
            int playersCount = pocketCards.Count;
            var contesting = Enumerable.Range(0, playersCount).Where(i => pocketCards[i] != null).ToArray();

            var used = new HashSet<int>(board.Select(CardsRanker.ToCode));
            foreach (var pocket in pocketCards.Where(x => x != null))
                used.UnionWith(pocket.ListCards.Select(CardsRanker.ToCode));
            used.UnionWith(deadCards.Select(CardsRanker.ToCode));

            int[] deck = Enumerable.Range(0, 52).Where(x => !used.Contains(x)).ToArray();
            int missing = 5 - board.Count;
            if (missing < 0 || missing > deck.Length)
                throw new InvalidOperationException("The board can't be dealt out");

            // Codes of each player's pocket cards followed by the board; the known board is written
            // once, the dealt cards for every deal.
            int knownCount = board.Count;
            var boardCodes = new int[5];
            for (int b = 0; b < knownCount; b++)
                boardCodes[b] = CardsRanker.ToCode(board[b]);

            var hands = new int[playersCount][];
            var pockets = new int[playersCount][];
            foreach (int i in contesting)
            {
                pockets[i] = pocketCards[i].ListCards.Select(CardsRanker.ToCode).ToArray();
                hands[i] = new int[pockets[i].Length + 5];
                Array.Copy(pockets[i], hands[i], pockets[i].Length);
                Array.Copy(boardCodes, 0, hands[i], pockets[i].Length, knownCount);
            }

            var ranks = new int[playersCount];
            for (int i = 0; i < playersCount; i++)
                ranks[i] = -1;
            var won = new double[playersCount];
            var omahaBuffer = new int[5];

            void SetDealtCard(int k, int code)
            {
                boardCodes[knownCount + k] = code;
                foreach (int i in contesting)
                    hands[i][pockets[i].Length + knownCount + k] = code;
            }

            void RankDeal()
            {
                foreach (int i in contesting)
                {
                    ranks[i] = isOmaha
                        ? CardsRanker.RankOmaha(pockets[i], boardCodes, 5, omahaBuffer)
                        : CardsRanker.Rank(hands[i], hands[i].Length);
                }

                pots.Distribute(ranks, won);
            }

            long dealsCount = CombinationsCount(deck.Length, missing);
            long handsPerDeal = contesting.Length * (isOmaha ? 60L : 1L);
            long deals;

            if (dealsCount * handsPerDeal <= MaxRankedHands)
            {
                var indices = new int[missing];
                for (int k = 0; k < missing; k++)
                {
                    indices[k] = k;
                    SetDealtCard(k, deck[k]);
                }

                deals = 0;
                while (true)
                {
                    RankDeal();
                    deals++;

                    int changedFrom = NextCombination(indices, deck.Length);
                    if (changedFrom < 0)
                        break;

                    for (int k = changedFrom; k < missing; k++)
                        SetDealtCard(k, deck[indices[k]]);
                }
            }
            else
            {
                deals = Math.Max(1, MaxRankedHands / handsPerDeal);
                var random = new Random(SampleSeed);
                var shuffled = (int[])deck.Clone();
                for (long d = 0; d < deals; d++)
                {
                    // Partial Fisher-Yates: the first missing cards become a uniform random deal.
                    for (int k = 0; k < missing; k++)
                    {
                        int j = k + random.Next(shuffled.Length - k);
                        int tmp = shuffled[k];
                        shuffled[k] = shuffled[j];
                        shuffled[j] = tmp;
                        SetDealtCard(k, shuffled[k]);
                    }

                    RankDeal();
                }
            }

            for (int i = 0; i < playersCount; i++)
                won[i] /= deals;

            return won;
        }

        private static long CombinationsCount(int n, int k)
        {
            long result = 1;
            for (int i = 1; i <= k; i++)
                result = result * (n - k + i) / i;
            return result;
        }

        /// <summary>
        /// Moves indices to the next k-combination of 0..n-1 in lexicographic order and returns
        /// the first position that changed; -1 after the last combination.
        /// </summary>
        private static int NextCombination(int[] indices, int n)
        {
            int k = indices.Length;
            int i = k - 1;
            while (i >= 0 && indices[i] == n - k + i)
                i--;

            if (i < 0)
                return -1;

            indices[i]++;
            for (int j = i + 1; j < k; j++)
                indices[j] = indices[j - 1] + 1;

            return i;
        }
    }
}
