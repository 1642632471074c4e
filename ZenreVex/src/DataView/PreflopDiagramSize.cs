using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One size of the 13x13 preflop diagram: Edge is the side of the square, 13 cells long.
    /// </summary>
    public class PreflopDiagramSize
    {
        /// <summary>
        /// The size of about 200 pixels a side: Id 5, edge 208 (13 cells of 16).
        /// </summary>
        public static PreflopDiagramSize Size200x200 => PreflopDiagramAllowedSizes.GetPreflopDiagramSize(5);

        public int Id;

        public double Edge;

        public bool ShowGridLines;

        public bool ShowCardMarkers;

        /// <summary>
        /// Whether the cells are big enough to show their hands ("AKs") in the foreground.
        /// </summary>
        public bool ShowCellAbbreviations;

        public double CellAbbrFontSize;

        public FontWeight AbbreviationFontWeight = FontWeights.Normal;

        public bool ShowHandsCounts;

        public double HandsCountFontSizeReduced;

        public bool MarginBetwwenCells = true;

        public double CornerRadius;
    }
}
