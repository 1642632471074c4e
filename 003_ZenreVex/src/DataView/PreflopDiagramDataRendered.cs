using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Draws the coloured cells of a 13x13 preflop diagram in one pass: row and column 0 are aces
    /// at the top left. A double cell has its raise colour in the upper half and its call colour
    /// in the lower half; a single cell is filled with the colour of the side it shows. Cells
    /// without a colour are left transparent, so the background shows through.
    /// </summary>
    public class PreflopDiagramDataRendered : FrameworkElement
    {
        private readonly List<PreflopDiagramCellRenderData> cells;
        private readonly double cellEdge;
        private readonly BrushCache brushCache;
        private readonly PreflopDiagramSize size;

        public PreflopDiagramDataRendered(List<PreflopDiagramCellRenderData> cells, double cellEdge,
            BrushCache brushCache, PreflopDiagramSize size)
        {
            this.cells = cells;
            this.cellEdge = cellEdge;
            this.brushCache = brushCache;
            this.size = size;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(size.Edge, size.Edge);
        }

        protected override void OnRender(DrawingContext dc)
        {
            foreach (var cell in cells)
            {
                var left = cell.Column * cellEdge;
                var top = cell.Row * cellEdge;

                if (cell.IsDoubleCell)
                {
                    DrawPart(dc, cell.RaiseColor, new Rect(left, top, cellEdge, cellEdge / 2));
                    DrawPart(dc, cell.CallColor, new Rect(left, top + cellEdge / 2, cellEdge, cellEdge / 2));
                }
                else
                {
                    DrawPart(dc, cell.IsCallOnlyCell ? cell.CallColor : cell.RaiseColor,
                        new Rect(left, top, cellEdge, cellEdge));
                }
            }
        }

        private void DrawPart(DrawingContext dc, string color, Rect rect)
        {
            var brush = brushCache.GetBrush(color);
            if (brush != null)
            {
                dc.DrawRectangle(brush, null, rect);
            }
        }
    }
}
