/*
 * Classifies hands as big wins or big losses by size in big blinds alone. AmountWon's sign chooses
 * win or loss. Limit hands need more than 5 big blinds, and all other hands need more than 20.
 */
#region

using System;
using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

#endregion

namespace ZenreVex.DataView
{
    public class BitPotPolicyByPotSize : IBigPotPolicy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBigWin(ReportHandData reportHandData)
        {
            return reportHandData.AmountWon > 0 && IsBigPot(reportHandData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBigLoss(ReportHandData reportHandData)
        {
            return reportHandData.AmountWon < 0 && IsBigPot(reportHandData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsBigPot(ReportHandData a)
        {
            var amountWonInBb = Math.Abs(a.AmountWonInBb);

            // A hand at exactly 5 or exactly 20 big blinds is not big, because both comparisons
            // are strict.
            if (a.IsLimit)
            {
                return amountWonInBb > 5;
            }

            return amountWonInBb > 20;
        }
    }
}
