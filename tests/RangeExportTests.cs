using System.Linq;
using ZenreVex.DataView.Services;
using ZenreVex.Poker.Entities;
using Xunit;

namespace CalsaLia.Tests
{
    public class RangeExportTests
    {
        // AA, AKs, AQs, KK with their weights in the range.
        static WeightedPreflopCell[] Range() => new[] { (0, 1.0), (1, 0.456), (2, 0.46), (14, 0.25) }
            .Select(x => new WeightedPreflopCell(new PreflopRangeCellHoldem(x.Item1), x.Item2)).ToArray();

        [Fact]
        public void CardrunnersEvGroupsHandsOfOneWeight()
        {
            Assert.Equal("[100]AA[/100], [46]AKs, AQs[/46], [25]KK[/25]",
                PreflopDiagramExportHelper.Export(Range(), ExportPreflopRangeFormats.CardrunnersEV).ToString());
            Assert.Equal("", new CrevSolverExporter().Export(new WeightedPreflopCell[0]).ToString());
        }

        [Fact]
        public void SimplePostflopWritesEachHandWithItsWeight()
        {
            Assert.Equal("AA, AKs:0.456, AQs:0.46, KK:0.25",
                PreflopDiagramExportHelper.Export(Range(), ExportPreflopRangeFormats.SimplePostflop).ToString());
        }
    }
}
