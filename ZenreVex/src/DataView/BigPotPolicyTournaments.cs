/*
 * Decides whether a tournament hand is a big win or a big loss. The sign of AmountWon picks win or
 * loss. The shared pot test accepts more than 20 big blinds either way, or a swing above 30% of
 * the starting stack.
 */
#region

using System;
using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

#endregion

namespace ZenreVex.DataView
{
    public class BigPotPolicyTournaments : IBigPotPolicy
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

            // Example: AmountWonInBb -12, AmountWon -400 and InitialStackSize 1000 fail this test,
            // but -0.4 < -0.3 below still makes the pot big.
            if (amountWonInBb > 20)
            {
                return true;
            }

            if ((double)a.AmountWon / a.InitialStackSize > 0.3)
            {
                return true;
            }

            return (double)a.AmountWon / a.InitialStackSize < -0.3;
        }
    }
}
