using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Brushes are built from config on first access and cached per instance. Later config changes
    /// do not reach an existing view.
    /// </summary>
    public class PreflopDiagramBackgroundView : Grid
    {
        private Brush suitBackground, offsuitBackground, pairBackground;

        private Brush SuitBackground
        {
            get
            {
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
        /// Cells above the diagonal (x &gt; y) are suited, the diagonal holds pairs, and cells
        /// below it are offsuit.
        /// </summary>
        private Brush GetCellBackgroundByCoordinates(int x, int y)
        {
            if (x > y) return SuitBackground;
            if (x == y) return PairBackground;
            return OffsuitBackground;
        }
    }
}
