/*
 * Writes weighted preflop cells as bracket-tagged groups, with one group per weight rounded to a
 * whole percentage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;

namespace ZenreVex.DataView.Services
{
    public class CrevSolverExporter : ISolverExporter
    {
        public int GetWeight(WeightedPreflopCell cell)
        {
            // Weight is treated as a fraction: 0.5 becomes 50, rounded to no decimals.
            return (int)(cell.Weight * 100).Rounded(0);
        }

        public StringBuilder Export(IEnumerable<WeightedPreflopCell> cells)
        {
            var weightedCells = new Dictionary<int, List<WeightedPreflopCell>>();
            foreach (var cell in cells)
            {
                weightedCells.AddOrAddToList(GetWeight(cell), cell);
            }

            var sb = new StringBuilder();

            foreach (var weightedCell in weightedCells)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                // Each group prints as [weight], then every hand from its cells' PossibleHands
                // joined by ", ", then [/weight]; groups are also separated by ", ".
                sb.Append(string.Format("[{0}]{1}[/{2}]", weightedCell.Key,
                    weightedCell.Value.AggregateToStr(x => x.Cell.PossibleHands.AggregateToStr(", "), ", "),
                    weightedCell.Key));
            }

            return sb;
        }

    }
}
