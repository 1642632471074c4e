using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.Replayer.Chips
{
    public static class ChipHelper
    {
        /// <summary>
        /// The chips that make up the amount, biggest first, as many of each value as fit: 37 of
        /// chips 25, 5 and 1 gives 25, 5, 5, 1, 1. A rest smaller than the smallest chip is left out.
        /// </summary>
        public static List<ReplayerChip> GetChips(double amount, List<ReplayerChip> chips)
        {
            var result = new List<ReplayerChip>();
            double left = amount.Rounded(2);
            foreach (ReplayerChip chip in chips.OrderByDescending(x => x.Value))
            {
                while (chip.Value > 0 && left >= chip.Value - 1e-9)
                {
                    result.Add(chip);
                    left = (left - chip.Value).Rounded(2);
                }
            }

            return result;
        }

        /// <summary>
        /// The chips stacked in heaps of one value, at most maxChipsInHeap high, biggest values
        /// first; only the first maxHeaps heaps are kept.
        /// </summary>
        public static List<List<ReplayerChip>> GetChipHeaps(List<ReplayerChip> chips, int maxHeaps, int maxChipsInHeap)
        {
            return chips
                .GroupBy(x => x.Value)
                .OrderByDescending(x => x.Key)
                .SelectMany(x => x.Select((chip, i) => new { chip, heap = i / maxChipsInHeap }).GroupBy(y => y.heap, y => y.chip))
                .Take(maxHeaps)
                .Select(x => x.ToList())
                .ToList();
        }
    }
}
