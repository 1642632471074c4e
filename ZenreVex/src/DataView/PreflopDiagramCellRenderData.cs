/*
 * Holds what is needed to draw and export one cell of the 13-by-13 preflop grid: raise and call
 * hand ids, grid position, per-side colours, count labels and which side or sides the cell shows.
 * The constructor works out every display field once from the counts and the filter.
 * BaseFilterHandsCount and GetAllHandsIds read the hand lists each time they are called, so
 * replacing the public lists later changes them but not the colours or labels.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PreflopDiagramCellRenderData
    {
        public List<int> RaiseHands;
        public List<int> CallHands;

        public NicknameRoom Player;
        public bool IsDoubleCell;
        public bool IsRaiseOnlyCell;
        public bool IsCallOnlyCell;
        public string CallColor;
        public string RaiseColor;

        public string CallHandsCountString;
        public string RaiseHandsCountString;
        
        public string CallHandsCountBrush;
        public string RaiseHandsCountBrush;
        
        public double RaiseHandsCountFontSize;
        public double CallHandsCountFontSize;

        public int Column;
        public int Row;
        public PreflopDiagramSize Size;
        public double CellEdge;
        public bool HasDataToExport;

        /// <summary>
        /// Null means neither side is filtered out; it also picks the side a single cell shows and
        /// what BaseFilterHandsCount sums.
        /// </summary>
        private readonly bool? isRaiseFilter = null;

        private const string WHITE = "White";
        private const string BLACK = "White";

        public bool? IsRaiseFilter => isRaiseFilter;

        /// <summary>
        /// Each side is coloured by how full the cell is against the average cell of its side:
        /// hands / cell weight / average, in percent (100 is an average cell), looked up in the
        /// config's colour ranges (ConfigPreflopDiagram.I when config is null). A double cell
        /// shows both sides; a single cell shows the side IsRaiseFilter picks (raise when null),
        /// and a double cell with one empty side shows the other side alone.
        /// </summary>
        public PreflopDiagramCellRenderData(byte cellNmb, List<int> raiseHands, List<int> callHands,
            double callAverageWeight, double raiseAverageWeight, bool? isRaiseFilter, NicknameRoom player,
            bool isDoubleCell, PreflopDiagramSize size, ConfigPreflopDiagram config)
        {
            RaiseHands = raiseHands;
            CallHands = callHands;
            this.isRaiseFilter = isRaiseFilter;
            Player = player;
            Size = size;
            Row = PreflopDiagramHelper.GetRow(cellNmb);
            Column = PreflopDiagramHelper.GetColumn(cellNmb);
            CellEdge = size.Edge / 13d;

            config = config ?? ConfigPreflopDiagram.I;

            var raiseCount = raiseHands?.Count ?? 0;
            var callCount = callHands?.Count ?? 0;
            var cellWeight = PreflopDiagramHelper.GetCellWeight(cellNmb);

            // A requested double cell is drawn as one only when both sides have hands; otherwise
            // it falls back to a single side.
            IsDoubleCell = isDoubleCell && raiseCount > 0 && callCount > 0;

            // Example: a requested double cell with 3 raise and 0 call hands shows raise only; a
            // single cell with no filter, 0 raise and 5 call hands shows call only.
            bool showsRaise = isDoubleCell
                ? raiseCount > 0
                : isRaiseFilter ?? (raiseCount > 0 || callCount == 0);
            IsRaiseOnlyCell = !IsDoubleCell && showsRaise;
            IsCallOnlyCell = !IsDoubleCell && !showsRaise;

            if (raiseCount > 0)
            {
                // Example: 6 raise hands in a cell of weight 6 with a raise average of 0.5 gives
                // 200, twice the average fill.
                RaiseColor = ColorRangesHelper.GetColor(config.RaiseColorRanges,
                    100d * raiseCount / cellWeight / raiseAverageWeight);
            }

            if (callCount > 0)
            {
                CallColor = ColorRangesHelper.GetColor(config.CallColorRanges,
                    100d * callCount / cellWeight / callAverageWeight);
            }

            // Labels use the resolved IsDoubleCell, not the requested flag, so a double cell that
            // falls back to one side gets the single-cell limit.
            RaiseHandsCountString = GetCountString(raiseCount, IsDoubleCell);
            CallHandsCountString = GetCountString(callCount, IsDoubleCell);
            // Both labels are white whatever the side colours.
            RaiseHandsCountBrush = WHITE;
            CallHandsCountBrush = WHITE;

            // Export follows the filtered count, so with no filter a cell with either list null
            // has nothing to export.
            HasDataToExport = BaseFilterHandsCount > 0;
        }
        
        public int CellNmb => PreflopDiagramHelper.GetCellNmb(Row, Column);
        public int BaseFilterHandsCount
        {
            get
            {
                if (IsRaiseFilter == null)
                {
                    var raiseCount = RaiseHands?.Count;
                    var callCount = CallHands?.Count;
                    // Without a filter both lists must exist; one null list makes the result 0
                    // even when the other has hands.
                    return raiseCount == null || callCount == null ? 0 : raiseCount.Value + callCount.Value;
                }
                else if (IsRaiseFilter.Value)
                {
                    return RaiseHands?.Count ?? 0;
                }
                else
                {
                    return CallHands?.Count ?? 0;
                }
            }
        }

        /// <summary>
        /// Double cells show counts up to 999 and single cells up to 9999; anything larger becomes
        /// ∞, so 1500 reads ∞ in a double cell and 1500 in a single one.
        /// </summary>
        private string GetCountString(int count, bool isSuitable)
        {
            if (isSuitable)
            {
                if (count >= 1000)
                {
                    return "∞";
                }

                return count.ToString(CultureInfo.InvariantCulture);
            }

            if (count >= 10_000)
            {
                return "∞";
            }

            return count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Yields call ids before raise ids, one at a time as the caller iterates, skips a null
        /// list and keeps duplicates.
        /// </summary>
        public IEnumerable<int> GetAllHandsIds()
        {
            if (CallHands != null)
            {
                foreach (var callHand in CallHands)
                {
                    yield return callHand;
                }
            }
            if (RaiseHands != null)
            {
                foreach (var raiseHand in RaiseHands)
                {
                    yield return raiseHand;
                }
            }
        }

    }
}
