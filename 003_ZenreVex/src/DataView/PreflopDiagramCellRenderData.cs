using System.Collections.Generic;
using System.Globalization;
using ZenreVex.Common;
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

        private readonly bool? isRaiseFilter = null;

        private const string WHITE = "White";
        private const string BLACK = "White";

        public bool? IsRaiseFilter => isRaiseFilter;
        
        public int CellNmb => PreflopDiagramHelper.GetCellNmb(Row, Column);
        public int BaseFilterHandsCount
        {
            get
            {
                // With no filter both lists must be present; if either is null the total is 0, not
                // the other list's count.
                if (IsRaiseFilter == null)
                {
                    var raiseCount = RaiseHands?.Count;
                    var callCount = CallHands?.Count;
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
        /// Counts at or above the limit show as "∞": 1000 when isSuitable is set, 10,000 otherwise,
        /// so 999 prints as "999" and 1000 as "∞" in the first case.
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
        /// Yields call hands before raise hands, skips null lists and does not remove ids present
        /// in both.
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
