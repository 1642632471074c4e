/*
 * An adorner that draws thin black lines after the fifth and tenth rows and columns of a 13 by 13
 * grid, splitting it into bands of 5, 5 and 3 cells.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramT5Lines : Adorner
    {
        public PreflopDiagramT5Lines(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var renderSize = new Rect(AdornedElement.RenderSize);
            var cellHeight = renderSize.Height / 13;
            var cellWidth = renderSize.Width / 13;

            var pen = new Pen(Brushes.Black, 0.5);

            // Line positions scale with the rendered size; a 130-pixel grid gets lines at 50 and
            // 100.
            drawingContext.DrawLine(pen, new Point(0, 5 * cellHeight), new Point(renderSize.Width, 5 * cellHeight));
            drawingContext.DrawLine(pen, new Point(0, 10 * cellHeight), new Point(renderSize.Width, 10 * cellHeight));
            drawingContext.DrawLine(pen, new Point(5 * cellWidth, 0), new Point(5 * cellWidth, renderSize.Height));
            drawingContext.DrawLine(pen, new Point(10 * cellWidth, 0), new Point(10 * cellWidth, renderSize.Height));
        }
    }
}
