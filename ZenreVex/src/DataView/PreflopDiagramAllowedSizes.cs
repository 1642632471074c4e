/*
 * Holds the fixed table of preflop diagram sizes and answers lookups by id, by smallest and
 * largest, by the next or previous edge, and by nearest edge. The static constructor sorts the
 * table by Edge, so list position is edge order: smallest first, with edges from 26 to 468. The Id
 * is only a key and does not follow that order; for example, Id 8 (edge 78) sits between Ids 2 and
 * 3. The step lookups depend on that sorted order to find a neighbour.
 */
using System;
using System.Linq;
using Common;

namespace ZenreVex.DataView
{
    public static class PreflopDiagramAllowedSizes
    {
        /// <summary>
        /// These are kept in ascending Edge order by the static constructor; the step lookups index
        /// into this list directly.
        /// </summary>
        public static System.Collections.Generic.List<PreflopDiagramSize> Sizes;
        
        static PreflopDiagramAllowedSizes()
        {
            Sizes = new System.Collections.Generic.List<PreflopDiagramSize>()
            {
                new PreflopDiagramSize()
                {
                    // Each edge is 13 cells; for example, 26 gives cells of 2 and 468 gives cells
                    // of 36.
                    Id = 1,
                    Edge = 26,
                    ShowCardMarkers = false,
                    ShowGridLines = true,
                    MarginBetwwenCells = false
                },
                new PreflopDiagramSize()
                {
                    Id = 2,
                    Edge = 52,
                    ShowCardMarkers = false,
                    ShowGridLines = true,
                    MarginBetwwenCells = false
                },
                new PreflopDiagramSize()
                {
                    Id = 8,
                    Edge = 78,
                    ShowCardMarkers = false,
                    ShowGridLines = true,
                    MarginBetwwenCells = false,
                    CornerRadius = 4
                },
                new PreflopDiagramSize()
                {
                    Id = 3,
                    Edge = 104,
                    ShowCardMarkers = true,
                    ShowGridLines = true
                },
                new PreflopDiagramSize()
                {
                    Id = 4,
                    Edge = 156,
                    ShowCardMarkers = true,
                    ShowGridLines = false
                },
                new PreflopDiagramSize()
                {
                    Id = 5,
                    Edge = 208,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 9
                },
                new PreflopDiagramSize()
                {
                    Id = 6,
                    Edge = 312,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 14,
                    CornerRadius = 3
                },
                new PreflopDiagramSize()
                {
                    Id = 7,
                    Edge = 390,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 14,
                    AbbreviationFontWeight = System.Windows.FontWeights.SemiBold,
                    ShowHandsCounts = true,
                    CornerRadius = 4
                },
                new PreflopDiagramSize()
                {
                    Id = 9,
                    Edge = 468,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 19,
                    AbbreviationFontWeight = System.Windows.FontWeights.SemiBold,
                    HandsCountFontSizeReduced = 12,
                    ShowHandsCounts = true,
                    CornerRadius = 5
                },
            };
            // After this sort, Sizes[0] is the smallest edge and index ±1 is the neighbouring
            // size, whatever order the initializer lists them in.
            Sizes.SortBy(x => x.Edge);
        }

        public static PreflopDiagramSize GetPreflopDiagramSize(int id)
        {
            // This returns null for an id that is not in the table.
            return Sizes.FirstOrDefault(x => x.Id == id);
        }
        
        public static PreflopDiagramSize GetMaxSize()
        {
            // The size is chosen by comparing Edge, not by position.
            return Sizes.WithMaxValue(x => x.Edge);
        }
        
        public static PreflopDiagramSize GetMinSize()
        {
            // This relies on the sort, so it gives the 26-pixel size.
            return Sizes[0];
        }
        
        public static PreflopDiagramSize GetNextSizeByEdge(double edge)
        {
            // FindIndex gives -1 when no edge matches, so an unknown edge returns Sizes[0]; for
            // example, 100 gives the 26 size. The largest edge, 468, reaches index Count and
            // returns null.
            int index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge, 1e-06)) + 1;
            return index < Sizes.Count ? Sizes[index] : null;
        }
        
        public static PreflopDiagramSize GetPreviosSizeByEdge(double edge)
        {
            // An unknown edge gives index -2 and the smallest edge gives -1; both return null.
            int index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge, 1e-06)) - 1;
            return index >= 0 ? Sizes[index] : null;
        }
        
        public static PreflopDiagramSize GetNearestSize(double edge)
        {
            // This picks the least absolute difference. For example, 180 is 24 from 156 and 28
            // from 208, so it returns the 156 size.
            return Sizes.WithMinValue(x => Math.Abs(edge - x.Edge));
        }
    }
}
