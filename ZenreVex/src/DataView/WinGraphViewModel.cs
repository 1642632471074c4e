/*
 * Holds what a drawn win graph binds to, set once in the constructor; the lists are kept as
 * references, so later changes a caller makes to them show here too.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A drawn win graph: cumulative points with hands on the horizontal axis and amounts in the
    /// options' units on the vertical one.
    /// </summary>
    public class WinGraphViewModel : ObservableObject
    {
        public WinGraphViewModel(List<WinGraphPoint> points, List<double> verticalGridLines, List<double> horizontalGridLines,
            string horizontalAxisName, string verticalAxisName, Range horizontalRange, Range verticalRange, WinGraphOptions options)
        {
            Points = points;
            VerticalGridLines = verticalGridLines;
            HorizontalGridLines = horizontalGridLines;
            HorizontalAxisName = horizontalAxisName;
            VerticalAxisName = verticalAxisName;
            HorizontalRange = horizontalRange;
            VerticalRange = verticalRange;
            Options = options;
        }

        public List<WinGraphPoint> Points { get; }
        public List<double> VerticalGridLines { get; }
        public List<double> HorizontalGridLines { get; }
        public string HorizontalAxisName { get; }
        public string VerticalAxisName { get; }
        /// <summary>
        /// The spans of both axes; the tournament graph passes 0 to its completed count and its
        /// lowest to highest net won.
        /// </summary>
        public Range HorizontalRange { get; }
        public Range VerticalRange { get; }
        public WinGraphOptions Options { get; }
    }
}
