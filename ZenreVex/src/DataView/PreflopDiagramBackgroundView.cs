/*
 * Builds the fixed background of a 13 by 13 preflop hand diagram as a Grid of Border cells. The
 * constructor lays out equal rows and columns and fills each cell with a brush chosen from its
 * coordinates. The brushes come from ConfigPreflopDiagram and are cached in fields on first read.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PreflopDiagramBackgroundView : Grid
    {
        private Brush suitBackground, offsuitBackground, pairBackground;

        /// <summary>
        /// A 13x13 grid of cells coloured as suited, pair or offsuit, with the size's corner
        /// radius and, where the size keeps them apart, a gap between cells.
        /// </summary>
        public PreflopDiagramBackgroundView(PreflopDiagramSize size)
        {
            // Default definitions use star sizing, so the 13 rows and 13 columns share the
            // available space equally.
            for (int i = 0; i < 13; i++)
            {
                RowDefinitions.Add(new RowDefinition());
                ColumnDefinitions.Add(new ColumnDefinition());
            }

            for (int y = 0; y < 13; y++)
                for (int x = 0; x < 13; x++)
                {
                    // A margin of 0.5 on every side leaves a 1-unit gap between neighbouring
                    // cells, while 0 lets them touch.
                    var cell = new Border
                    {
                        Background = GetCellBackgroundByCoordinates(x, y),
                        CornerRadius = new System.Windows.CornerRadius(size.CornerRadius),
                        Margin = new System.Windows.Thickness(size.MarginBetwwenCells ? 0.5 : 0)
                    };
                    SetRow(cell, y);
                    SetColumn(cell, x);
                    Children.Add(cell);
                }
        }

        private Brush SuitBackground
        {
            get
            {
                // Every cell is built in the constructor, so a colour changed in the configuration
                // later does not reach an existing view.
                if (suitBackground == null) suitBackground = ConfigPreflopDiagram.I.SuitBackground.ToBrush();
                return suitBackground;
            }
        }

        private Brush OffsuitBackground
        {
            get
            {
                if (offsuitBackground == null) offsuitBackground = ConfigPreflopDiagram.I.OffsuitBackground.ToBrush();
                return offsuitBackground;
            }
        }

        private Brush PairBackground
        {
            get
            {
                if (pairBackground == null) pairBackground = ConfigPreflopDiagram.I.SuitBackground.ToBrush();
                return pairBackground;
            }
        }

        /// <summary>
        /// A column index above the row index (for example x=3, y=1) selects the suited brush, the
        /// diagonal selects the pair brush, and the rest select the offsuit brush.
        /// </summary>
        private Brush GetCellBackgroundByCoordinates(int x, int y)
        {
            if (x > y) return SuitBackground;
            if (x == y) return PairBackground;
            return OffsuitBackground;
        }
    }
}
