using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What a win graph draws: its cumulative points, grid lines and the spans of both axes.
    /// </summary>
    public class WinGraphViewData
    {
        public List<WinGraphPoint> WinGraphPoints { get; set; }
        public List<double> VerticalGridLines { get; set; }
        public List<double> HorizontalGridLines { get; set; }
        public int HandsCount { get; set; }
        public Range AmountRange { get; set; }
    }
}
