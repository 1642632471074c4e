using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Draws the coloured cells of a 13x13 preflop diagram in one pass: row and column 0 are aces
    /// at the top left. A double cell has its raise colour in the upper half and its call colour
    /// in the lower half; a single cell is filled with the colour of the side it shows. Cells
    /// without a colour are left transparent, so the background shows through. The drawn element
    /// under a point is the half of a double cell or the whole single cell there, with its hands.
    /// </summary>
    public class PreflopDiagramDataRendered : FrameworkElement, IDrawnElementsHitTester
    {
        private readonly List<PreflopDiagramCellRenderData> cells;
        private readonly double cellEdge;
        private readonly BrushCache brushCache;
        private readonly PreflopDiagramSize size;
        private readonly Dictionary<PreflopDiagramCellRenderData, PreflopDiagramCellDrawnElement[]> drawnElements =
            new Dictionary<PreflopDiagramCellRenderData, PreflopDiagramCellDrawnElement[]>();

        public List<PreflopDiagramCellRenderData> Cells => cells;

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

        /// <summary>
        /// The same element is given for every point of one cell part, so callers can tell whether
        /// the mouse is still on it; null where no hands are drawn. A single cell's hands are of
        /// a known side only when the diagram shows one side.
        /// </summary>
        public object GetHitedDrawnElement(Point point)
        {
            int row = (int)Math.Floor(point.Y / cellEdge);
            int column = (int)Math.Floor(point.X / cellEdge);
            PreflopDiagramCellRenderData cell = cells.FirstOrDefault(x => x.Row == row && x.Column == column);
            if (cell == null)
                return null;

            if (!drawnElements.TryGetValue(cell, out PreflopDiagramCellDrawnElement[] parts))
            {
                parts = cell.IsDoubleCell
                    ? new[] { new PreflopDiagramCellDrawnElement(cell.RaiseHands, true, cell.CellNmb), new PreflopDiagramCellDrawnElement(cell.CallHands, false, cell.CellNmb) }
                    : new[] { new PreflopDiagramCellDrawnElement(cell.IsCallOnlyCell ? cell.CallHands : cell.RaiseHands, cell.IsRaiseFilter == null ? (bool?)null : cell.IsRaiseOnlyCell, cell.CellNmb) };
                drawnElements.Add(cell, parts);
            }

            PreflopDiagramCellDrawnElement part = cell.IsDoubleCell && point.Y - row * cellEdge >= cellEdge / 2 ? parts[1] : parts[0];
            return part.HandsIds == null || part.HandsIds.Count == 0 ? null : part;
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
