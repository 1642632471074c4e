/*
 * Draws a postflop diagram from a PostflopDiagramViewLogical as bottom-anchored coloured bars,
 * each scaled from relative sizes to the render size and optionally labelled with a count or
 * percent, plus an optional weak-hands caption. Brushes come from a BrushCache keyed by colour
 * name. Hit testing maps a point back to the cell whose horizontal span contains it.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using JetBrains.Annotations;

namespace ZenreVex.DataView
{
    public class PostflopDiagramViewRendered : Border, IDrawnElementsHitTester
    {
        private readonly PostflopDiagramViewLogical postflopWindowLogical;
        /// <summary>
        /// Only the parameterless constructor keeps this cache; the two-argument constructor
        /// replaces it with the one passed in.
        /// </summary>
        private readonly BrushCache brushCache = new BrushCache();

        public PostflopDiagramViewRendered(PostflopDiagramViewLogical postflopWindowLogical, BrushCache brushCache)
        {
            this.postflopWindowLogical = postflopWindowLogical;
            this.brushCache = brushCache;
        }

        protected override void OnRender(DrawingContext dc)
        {
            int cellWidth;
            double cellHeight;
            int cellStartXPoint;
            double cellStartYPoint;

            foreach (var cell in postflopWindowLogical.Cells)
            {
                // Start and width are both truncated, and the extra pixel makes each bar reach at
                // least the next bar's start, so truncation leaves no gap. Example: width 300,
                // start 0.25 and relative width 0.3 give x 75 and width 91.
                cellWidth = (int)(RenderSize.Width * cell.RelativeWidth) + 1;
                cellHeight = RenderSize.Height * cell.RelativeHeight;
                cellStartXPoint = (int)(RenderSize.Width * cell.RelativeStartPointX);
                // Bars grow up from the bottom edge: a relative height of 0.4 starts at 60% of the
                // height.
                cellStartYPoint = RenderSize.Height * (1 - cell.RelativeHeight);
                
                dc.DrawRectangle(brushCache.GetBrush(cell.Background), null, new Rect(cellStartXPoint, cellStartYPoint, cellWidth, cellHeight));
                if (!(cell.ShowHandsCount || cell.ShowPercents))
                {
                    continue;
                }

                // The hands count wins when both flags are set.
                var textLabel = cell.ShowHandsCount ? cell.HandsCount : cell.Percents;
                var formattedText = CreateFormattedText(textLabel.ToString(CultureInfo.InvariantCulture),
                    cell.HandsCountFontSize, cell.HandsCountForeground);
                // Labels wider than the bar are skipped rather than clipped.
                if (formattedText.Width < cellWidth)
                {
                    dc.DrawText(formattedText,
                        new Point(
                            cellStartXPoint + (cellWidth - formattedText.Width) / 2d,
                            !cell.IsVertical ? (cellHeight - formattedText.Height) / 2 : RenderSize.Height - formattedText.Height
                        )
                    );
                }
            }
            if (postflopWindowLogical.ShowWeakHandsPercent)
            {                
                var weakHandsPercentString = postflopWindowLogical.WeakHandsPercent.ToString(CultureInfo.InvariantCulture) + " weak";
                var weakHandsPercentLabel = CreateFormattedText(weakHandsPercentString, ConfigPostflopDiagram.I.WeakHandsPercentFontSize, "Black", FontProvider.ArialTypefaceBold);
                dc.DrawText(weakHandsPercentLabel, new Point(8, (RenderSize.Height - weakHandsPercentLabel.Height) / 2));
            }
        }

        private FormattedText CreateFormattedText(string text, double size, string color, Typeface typeface = null) =>
            new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, 
                typeface ?? FontProvider.ArialTypeface, size, brushCache.GetBrush(color));

        /// <summary>
        /// Only X is compared, against ActualWidth and the untruncated bounds; each span is open on
        /// the left and closed on the right, and null comes back when no cell contains the point.
        /// </summary>
        public object GetHitedDrawnElement(Point point)
        {
            return postflopWindowLogical.Cells.FirstOrDefault(x => 
                x.RelativeStartPointX * ActualWidth < point.X && point.X <= (x.RelativeWidth + x.RelativeStartPointX) * ActualWidth);
        }

        /// <summary>
        /// OnRender reads the logical view, which only the other constructor sets.
        /// </summary>
        [UsedImplicitly]
        public PostflopDiagramViewRendered()
        {

        }
    }
}
