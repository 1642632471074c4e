using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// Turns the cells of a preflop diagram into range text for the clipboard. A cell's weight is
    /// how often its hands were seen against the most frequent cell: hands / combinations of the
    /// cell, divided by the largest such value, so the most frequent cell weighs 1.
    /// </summary>
    public static class PreflopDiagramExportHelper
    {
        public static ISolverExporter GetExporter(ExportPreflopRangeFormats format)
        {
            return format == ExportPreflopRangeFormats.CardrunnersEV ? (ISolverExporter)new CrevSolverExporter() : new SimplePostflopExporter();
        }

        public static StringBuilder Export(IEnumerable<WeightedPreflopCell> cells, ExportPreflopRangeFormats format)
        {
            return GetExporter(format).Export(cells);
        }

        /// <summary>
        /// The hands counts of the 13x13 grid: one line per row, counts separated by tabs, 0 for
        /// cells without hands.
        /// </summary>
        public static StringBuilder ExportNumbers(List<PreflopDiagramCellRenderData> cells)
        {
            var counts = new int[PreflopRangeHoldem.CellsCount];
            foreach (var cell in cells)
            {
                counts[cell.CellNmb] = cell.BaseFilterHandsCount;
            }

            var sb = new StringBuilder();
            for (int row = 0; row < 13; row++)
            {
                sb.AppendLine(string.Join("\t", counts.Skip(row * 13).Take(13)));
            }

            return sb;
        }

        /// <summary>
        /// Every cell with hands gets its own weight; null when no cell has hands.
        /// </summary>
        public static StringBuilder ExportOneCellOneWeight(List<PreflopDiagramCellRenderData> cells, ExportPreflopRangeFormats format)
        {
            var withHands = cells.Where(x => x.BaseFilterHandsCount > 0).OrderBy(x => x.CellNmb).ToList();
            if (withHands.Count == 0)
            {
                return null;
            }

            var frequencies = withHands.Select(x => GetFrequency(x.CellNmb, x.BaseFilterHandsCount)).ToList();
            var max = frequencies.Max();

            return Export(withHands.Select((x, i) => new WeightedPreflopCell(new PreflopRangeCellHoldem(x.CellNmb), frequencies[i] / max)), format);
        }

        /// <summary>
        /// Cells drawn in one colour share one weight, the average weight of those cells; the raise
        /// side (hands and colour) is used when isRaise is set, the call side otherwise. Null when no
        /// cell has hands on that side.
        /// </summary>
        public static StringBuilder ExportOneColorOneWeight(List<PreflopDiagramCellRenderData> cells, bool isRaise, ExportPreflopRangeFormats format)
        {
            var withHands = cells.Select(x => new { x.CellNmb, Count = (isRaise ? x.RaiseHands : x.CallHands)?.Count ?? 0, Color = isRaise ? x.RaiseColor : x.CallColor })
                .Where(x => x.Count > 0).OrderBy(x => x.CellNmb).ToList();
            if (withHands.Count == 0)
            {
                return null;
            }

            var max = withHands.Max(x => GetFrequency(x.CellNmb, x.Count));
            var colorWeights = withHands.GroupBy(x => x.Color ?? string.Empty).ToDictionary(x => x.Key, x => x.Average(c => GetFrequency(c.CellNmb, c.Count)) / max);

            return Export(withHands.Select(x => new WeightedPreflopCell(new PreflopRangeCellHoldem(x.CellNmb), colorWeights[x.Color ?? string.Empty])), format);
        }

        private static double GetFrequency(int cellNmb, int handsCount)
        {
            return (double)handsCount / PreflopDiagramHelper.GetCellWeight(cellNmb);
        }
    }
}
