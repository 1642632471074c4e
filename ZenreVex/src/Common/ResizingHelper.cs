/*
 * Turns a drag shift on a resize thumb into the four-value DeltaSize for that thumb's position,
 * with one case for each edge or corner.
 */
using System;
using System.Windows;

namespace ZenreVex.Common
{
    public class ResizingHelper
    {
        /// <summary>
        /// The four arguments follow one pattern: the first gets shiftX only for Left thumbs, the
        /// second gets shiftY only for Top thumbs, the third gets -shiftX for Left and shiftX for
        /// Right, and the fourth gets -shiftY for Top and shiftY for Bottom. For example, a
        /// Left/Top thumb moved by (5, -3) yields (5, -3, -5, 3).
        /// </summary>
        public static DeltaSize GetShiftDeltaSize(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
        {
            if (thumbHorizontalAlignment == HorizontalAlignment.Center
                && thumbVerticalAlightment == VerticalAlignment.Top)
                return new DeltaSize(0, shiftY, 0, -shiftY);

            if (thumbHorizontalAlignment == HorizontalAlignment.Left
                && thumbVerticalAlightment == VerticalAlignment.Top)
                return new DeltaSize(shiftX, shiftY, -shiftX, -shiftY);

            if (thumbHorizontalAlignment == HorizontalAlignment.Right
                && thumbVerticalAlightment == VerticalAlignment.Top)
                return new DeltaSize(0, shiftY, shiftX, -shiftY);

            if (thumbHorizontalAlignment == HorizontalAlignment.Left
                && thumbVerticalAlightment == VerticalAlignment.Center)
                return new DeltaSize(shiftX, 0, -shiftX, 0);

            if (thumbHorizontalAlignment == HorizontalAlignment.Right
                && thumbVerticalAlightment == VerticalAlignment.Center)
                return new DeltaSize(0, 0, shiftX, 0);

            if (thumbHorizontalAlignment == HorizontalAlignment.Left
                && thumbVerticalAlightment == VerticalAlignment.Bottom)
                return new DeltaSize(shiftX, 0, -shiftX, shiftY);

            if (thumbHorizontalAlignment == HorizontalAlignment.Right
                && thumbVerticalAlightment == VerticalAlignment.Bottom)
                return new DeltaSize(0, 0, shiftX, shiftY);

            if (thumbHorizontalAlignment == HorizontalAlignment.Center
                && thumbVerticalAlightment == VerticalAlignment.Bottom)
                return new DeltaSize(0, 0, 0, shiftY);

            // Center/Center and any Stretch alignment match no case above and end here.
            throw new ArgumentException("GetShiftDeltaSize");
        }
    }
}
