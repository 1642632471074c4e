using System;
using System.Collections.Generic;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Values of the best five-card poker hand, comparable as numbers: a higher value is a stronger
    /// hand and equal values split. Cards are coded as (rank - 2) * 4 + suit, 0 to 51.
    /// </summary>
    public static class CardsRanker
    {
        private const int StraightFlush = 8;
        private const int Quads = 7;
        private const int FullHouse = 6;
        private const int Flush = 5;
        private const int Straight = 4;
        private const int Trips = 3;
        private const int TwoPair = 2;
        private const int Pair = 1;
        private const int HighCard = 0;

        public static int ToCode(Card card)
        {
            return (card.Rank - 2) * 4 + (int)card.Suit;
        }

        /// <summary>
        /// Best hold'em hand from the pocket cards and the board together (five to seven cards).
        /// </summary>
        public static int RankHoldem(IList<Card> pocketCards, IList<Card> board)
        {
            var codes = new int[pocketCards.Count + board.Count];
            int n = 0;
            foreach (var card in pocketCards)
                codes[n++] = ToCode(card);
            foreach (var card in board)
                codes[n++] = ToCode(card);

            return Rank(codes, n);
        }

        /// <summary>
        /// Best omaha hand: exactly two pocket cards with exactly three board cards.
        /// </summary>
        public static int RankOmaha(IList<Card> pocketCards, IList<Card> board)
        {
            var pocket = new int[pocketCards.Count];
            for (int i = 0; i < pocket.Length; i++)
                pocket[i] = ToCode(pocketCards[i]);
            var boardCodes = new int[board.Count];
            for (int i = 0; i < boardCodes.Length; i++)
                boardCodes[i] = ToCode(board[i]);

            return RankOmaha(pocket, boardCodes, boardCodes.Length, new int[5]);
        }

        /// <summary>
        /// Omaha rank from codes; buffer takes five codes and is overwritten.
        /// </summary>
        public static int RankOmaha(int[] pocket, int[] board, int boardCount, int[] buffer)
        {
            if (pocket.Length < 2 || boardCount < 3)
                throw new ArgumentException("Omaha needs two pocket cards and three board cards");

            int best = -1;
            for (int p1 = 0; p1 < pocket.Length; p1++)
            for (int p2 = p1 + 1; p2 < pocket.Length; p2++)
            for (int b1 = 0; b1 < boardCount; b1++)
            for (int b2 = b1 + 1; b2 < boardCount; b2++)
            for (int b3 = b2 + 1; b3 < boardCount; b3++)
            {
                buffer[0] = pocket[p1];
                buffer[1] = pocket[p2];
                buffer[2] = board[b1];
                buffer[3] = board[b2];
                buffer[4] = board[b3];
                int rank = Rank(buffer, 5);
                if (rank > best)
                    best = rank;
            }

            return best;
        }

        /// <summary>
        /// Value of the best five-card hand among the first count codes (five to seven).
        /// </summary>
        public static int Rank(int[] codes, int count)
        {
            if (count < 5 || count > 7)
                throw new ArgumentException("A hand is ranked from five to seven cards", nameof(count));

            // Bit r of seen1..seen4 is set when rank r occurs at least 1..4 times.
            int seen1 = 0, seen2 = 0, seen3 = 0, seen4 = 0;
            int suit0 = 0, suit1 = 0, suit2 = 0, suit3 = 0;

            for (int i = 0; i < count; i++)
            {
                int code = codes[i];
                int bit = 1 << (code >> 2);
                seen4 |= seen3 & bit;
                seen3 |= seen2 & bit;
                seen2 |= seen1 & bit;
                seen1 |= bit;

                switch (code & 3)
                {
                    case 0:
                        suit0 |= bit;
                        break;
                    case 1:
                        suit1 |= bit;
                        break;
                    case 2:
                        suit2 |= bit;
                        break;
                    default:
                        suit3 |= bit;
                        break;
                }
            }

            int flushMask = BitCounts[suit0] >= 5 ? suit0
                : BitCounts[suit1] >= 5 ? suit1
                : BitCounts[suit2] >= 5 ? suit2
                : BitCounts[suit3] >= 5 ? suit3
                : 0;

            if (flushMask != 0)
            {
                int straightFlushHigh = StraightHighs[flushMask];
                if (straightFlushHigh >= 0)
                    return Make(StraightFlush, straightFlushHigh, 0, 0, 0, 0);
            }

            if (seen4 != 0)
            {
                int quad = HighestBits[seen4];
                return Make(Quads, quad, HighestBits[seen1 & ~(1 << quad)], 0, 0, 0);
            }

            int pairs = seen2 & ~seen3;
            if (seen3 != 0)
            {
                int trip = HighestBits[seen3];
                int rest = (seen3 & ~(1 << trip)) | pairs;
                if (rest != 0)
                    return Make(FullHouse, trip, HighestBits[rest], 0, 0, 0);
            }

            if (flushMask != 0)
            {
                int r1 = HighestBits[flushMask];
                int r2 = HighestBits[flushMask &= ~(1 << r1)];
                int r3 = HighestBits[flushMask &= ~(1 << r2)];
                int r4 = HighestBits[flushMask &= ~(1 << r3)];
                int r5 = HighestBits[flushMask & ~(1 << r4)];
                return Make(Flush, r1, r2, r3, r4, r5);
            }

            int straightHigh = StraightHighs[seen1];
            if (straightHigh >= 0)
                return Make(Straight, straightHigh, 0, 0, 0, 0);

            if (seen3 != 0)
            {
                int trip = HighestBits[seen3];
                int kickers = seen1 & ~(1 << trip);
                int k1 = HighestBits[kickers];
                int k2 = HighestBits[kickers & ~(1 << k1)];
                return Make(Trips, trip, k1, k2, 0, 0);
            }

            if (pairs != 0)
            {
                int pair1 = HighestBits[pairs];
                int otherPairs = pairs & ~(1 << pair1);
                if (otherPairs != 0)
                {
                    int pair2 = HighestBits[otherPairs];
                    return Make(TwoPair, pair1, pair2, HighestBits[seen1 & ~(1 << pair1) & ~(1 << pair2)], 0, 0);
                }

                int kickers = seen1 & ~(1 << pair1);
                int k1 = HighestBits[kickers];
                int k2 = HighestBits[kickers &= ~(1 << k1)];
                int k3 = HighestBits[kickers & ~(1 << k2)];
                return Make(Pair, pair1, k1, k2, k3, 0);
            }

            int h1 = HighestBits[seen1];
            int h2 = HighestBits[seen1 &= ~(1 << h1)];
            int h3 = HighestBits[seen1 &= ~(1 << h2)];
            int h4 = HighestBits[seen1 &= ~(1 << h3)];
            int h5 = HighestBits[seen1 & ~(1 << h4)];
            return Make(HighCard, h1, h2, h3, h4, h5);
        }

        /// <summary>
        /// Category and five rank slots, four bits each, the first slot the most significant.
        /// </summary>
        private static int Make(int category, int r1, int r2, int r3, int r4, int r5)
        {
            return category << 20 | r1 << 16 | r2 << 12 | r3 << 8 | r4 << 4 | r5;
        }

        private static readonly byte[] BitCounts = BuildTable(mask =>
        {
            int count = 0;
            for (; mask != 0; mask &= mask - 1)
                count++;
            return count;
        });

        /// <summary>
        /// Rank index (0 is a deuce) of the highest set bit of a 13-bit rank mask; 0 for none.
        /// </summary>
        private static readonly byte[] HighestBits = BuildTable(mask =>
        {
            for (int rank = 12; rank >= 0; rank--)
            {
                if ((mask & (1 << rank)) != 0)
                    return rank;
            }

            return 0;
        });

        /// <summary>
        /// Rank index of the top card of the highest five ranks in a row, the wheel counting as
        /// five-high; -1 when there is none.
        /// </summary>
        private static readonly sbyte[] StraightHighs = BuildSignedTable(mask =>
        {
            for (int high = 12; high >= 4; high--)
            {
                int run = 0x1F << (high - 4);
                if ((mask & run) == run)
                    return high;
            }

            // A-2-3-4-5: the ace is bit 12, the deuce to five bits 0 to 3.
            const int wheel = (1 << 12) | 0xF;
            return (mask & wheel) == wheel ? 3 : -1;
        });

        private static byte[] BuildTable(Func<int, int> valueOf)
        {
            var table = new byte[1 << 13];
            for (int mask = 0; mask < table.Length; mask++)
                table[mask] = (byte)valueOf(mask);
            return table;
        }

        private static sbyte[] BuildSignedTable(Func<int, int> valueOf)
        {
            var table = new sbyte[1 << 13];
            for (int mask = 0; mask < table.Length; mask++)
                table[mask] = (sbyte)valueOf(mask);
            return table;
        }
    }
}
