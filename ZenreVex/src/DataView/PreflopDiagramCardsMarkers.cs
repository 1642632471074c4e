/*
 * An adorner that writes the thirteen rank letters, ace first, along the top and left outside
 * edges of a 13 by 13 preflop grid. It ignores hit testing so that clicks reach the grid beneath
 * it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramCardsMarkers : Adorner
    {
        #region Private fields

        private Brush _brush = Brushes.Black;

        #endregion

        public PreflopDiagramCardsMarkers(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        #region Public methods

        protected override void OnRender(DrawingContext drawingContext)
        {
            var renderSize = new Rect(AdornedElement.RenderSize);
            var cellWidth = renderSize.Width / 13;
            var cellHeight = renderSize.Height / 13;
            var marks = "AKQJT98765432";

            for (var i = 0; i < 13; i++)
            {
                var formattedText = GetFormattedText(marks.Substring(i, 1));

                // Left labels sit one cell to the left of the grid, indented a quarter cell; for a
                // grid 130 wide, cellWidth is 10 and x is -7.5.
                var leftPoint = new Point(cellWidth / 4 - cellWidth, cellHeight * i);
                // Top labels sit just above the grid, one pixel clear of the text height and a
                // quarter cell into column i.
                var topPoint = new Point(cellWidth * i + cellWidth / 4, -formattedText.Height - 1);

                drawingContext.DrawText(formattedText, topPoint);
                drawingContext.DrawText(formattedText, leftPoint);
            }
        }

        #endregion

        #region Private methods

        private FormattedText GetFormattedText(string text)
        {
            return new FormattedText(text, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
                ZenreVex.Common.FontProvider.ArialTypeface, 10, _brush);
        }

        #endregion
    }
}
