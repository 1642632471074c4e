using System;

namespace ZenreVex.Common
{
    public static class PopupHeightHelper
    {
        /// <summary>
        /// Space kept free above and below a popup that fills the working area's height.
        /// </summary>
        private const double ScreenEdgeMargin = 10;

        /// <summary>
        /// The tallest a popup may be on a working area of the given height, e.g. 1040 gives 1020.
        /// </summary>
        public static double GetPopupMaxHeight(double workingAreaHeight)
        {
            return Math.Max(0, workingAreaHeight - 2 * ScreenEdgeMargin);
        }
    }
}
