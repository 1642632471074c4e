using System.Collections.Generic;
using ZenreVex.DataView;

namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// One cell of the 13x13 Hold'em starting-hand grid.
    /// </summary>
    public class PreflopRangeCellHoldem
    {
        /// <summary>
        /// 0 to 168, row by row; row and column 0 are the ace.
        /// </summary>
        public readonly int CellNmb;

        public PreflopRangeCellHoldem(int cellNmb)
        {
            CellNmb = cellNmb;
        }

        /// <summary>
        /// The hands the cell stands for, in range notation: the whole cell, as "AKs".
        /// </summary>
        public List<string> PossibleHands => new List<string> { CellNmb.ToPreflopCellAbbr() };

        public override string ToString()
        {
            return CellNmb.ToPreflopCellAbbr();
        }
    }
}
