/*
 * A Border that takes no space and draws nothing when its content is empty, so an empty cell
 * leaves no visible frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    public class BorderlessEmptyBorder : Border
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);

            // The measured size includes the border, so a size no larger than the two opposite
            // thicknesses means the content is empty, and the border collapses to zero.
            if (size.Width <= BorderThickness.Left + BorderThickness.Right ||
                size.Height <= BorderThickness.Top + BorderThickness.Bottom)
            {
                return new Size();
            }

            return size;
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (ActualHeight.IsAlmostZero())
            {
                return;
            }

            base.OnRender(dc);
        }
    }
}
