/*
 * Holds what one drawn preflop diagram cell stands for: the hand ids behind it, a nullable raise
 * flag and the cell number.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public class PreflopDiagramCellDrawnElement
    {
        public List<int> HandsIds;
        public bool? IsRaiseCell;
        public int CellNmb;

        public PreflopDiagramCellDrawnElement(List<int> handsIds, bool? isRaiseCell, int cellNmb)
        {
            this.HandsIds = handsIds;
            this.IsRaiseCell = isRaiseCell;
            this.CellNmb = cellNmb;
        }
    }
}
