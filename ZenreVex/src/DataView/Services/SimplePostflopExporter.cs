using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Common;

namespace ZenreVex.DataView.Services
{
    public class SimplePostflopExporter : ISolverExporter
    {
        /// <summary>
        /// Each hand is written with its weight, "AKs:0.46", and a hand of full weight bare, "AA";
        /// hands are joined by ", ". Weights keep at most three decimals.
        /// </summary>
        public StringBuilder Export(IEnumerable<WeightedPreflopCell> cells)
        {
            var sb = new StringBuilder();

            foreach (var cell in cells)
            {
                var weight = cell.Weight.Rounded(3);
                foreach (var hand in cell.Cell.PossibleHands)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(hand);
                    if (weight < 1)
                    {
                        sb.Append(":").Append(weight.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            return sb;
        }
    }
}
