using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// The main pot and side pots built from what each player put into a hand. Player i of the
    /// arrays is the same player everywhere; players who folded pay into the pots but win none.
    /// The part of a bet that nobody else matched is returned to its owner, not won.
    /// </summary>
    public class SidePots
    {
        private readonly List<double> amounts = new List<double>();
        private readonly List<int[]> eligibles = new List<int[]>();
        private readonly int playersCount;

        /// <summary>
        /// Uncalled amounts given back, per player.
        /// </summary>
        public double[] Returned { get; }

        public SidePots(IList<double> investments, IList<bool> contesting)
        {
            if (investments.Count != contesting.Count)
                throw new ArgumentException("Investments and contesting flags must be given for the same players");

            playersCount = investments.Count;
            Returned = new double[playersCount];

            var levels = investments.Where(x => x > 0).Distinct().OrderBy(x => x).ToList();
            double previous = 0;
            foreach (double level in levels)
            {
                double amount = 0;
                var contributors = new List<int>();
                for (int i = 0; i < playersCount; i++)
                {
                    double part = Math.Min(investments[i], level) - Math.Min(investments[i], previous);
                    if (part <= 0)
                        continue;

                    amount += part;
                    contributors.Add(i);
                }

                previous = level;

                if (contributors.Count == 1)
                {
                    Returned[contributors[0]] += amount;
                    continue;
                }

                var eligible = contributors.Where(i => contesting[i] && investments[i] >= level).ToArray();
                if (eligible.Length == 0)
                {
                    // Money above every remaining player's stake goes to the highest pot they
                    // still contest.
                    if (amounts.Count > 0)
                        amounts[amounts.Count - 1] += amount;
                    continue;
                }

                amounts.Add(amount);
                eligibles.Add(eligible);
            }
        }

        /// <summary>
        /// Pays every pot to its eligible players with the highest rank, splitting ties evenly, and
        /// adds the winnings to won. A rank below 0 means the cards are unknown: such a player wins
        /// a pot only when no eligible player's cards are known, and then it is split among all its
        /// eligible players.
        /// </summary>
        public void Distribute(int[] ranks, double[] won)
        {
            for (int p = 0; p < amounts.Count; p++)
            {
                int[] eligible = eligibles[p];
                int best = -1;
                foreach (int i in eligible)
                {
                    if (ranks[i] > best)
                        best = ranks[i];
                }

                int winnersCount = 0;
                foreach (int i in eligible)
                {
                    if (ranks[i] == best)
                        winnersCount++;
                }

                double share = amounts[p] / winnersCount;
                foreach (int i in eligible)
                {
                    if (ranks[i] == best)
                        won[i] += share;
                }
            }
        }
    }
}
