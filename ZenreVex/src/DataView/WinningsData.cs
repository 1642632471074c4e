/*
 * Accumulates winnings totals for a group of hands: amount won, all-in EV, rake, the won and EV
 * amounts in big blinds, and the hand count. Add(ReportHandData) folds in one hand, and
 * Add(WinningsData) merges another total; both convert currencies into this instance's Currency
 * where needed. Both return this, so calls can be chained. WinRate and EvWinRate derive big blinds
 * per 100 hands from the totals.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
	public class WinningsData
	{
        public double AmountWon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public double AllinEv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public double AmountWonInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public double AllInEvInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public double RakePaid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int HandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Add(WinningsData) compares this with the other total's units to decide whether the
        /// amounts can be summed directly.
        /// </summary>
        public AmountUnits AmountUnits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Target currency for every conversion in the Add methods, so it should be set before
        /// anything is added.
        /// </summary>
        public Currencies Currency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Big blinds per 100 hands. For example, 12 BB over 400 hands gives 12 * 100 / 400 = 3,
        /// which is then passed through Rounded(1). With no hands it returns 0 instead of dividing
        /// by zero.
        /// </summary>
        public double WinRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (HandsCount <= 0)
                    return 0.0;
                return (AmountWonInBB * 100.0 / HandsCount).Rounded(1);
            }
        }

        /// <summary>
        /// Same formula as WinRate, applied to the all-in EV in big blinds.
        /// </summary>
        public double EvWinRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (HandsCount <= 0)
                    return 0.0;
                return (AllInEvInBB * 100.0 / HandsCount).Rounded(1);
            }
        }

		/// <summary>
		/// Cash hands are converted from the hand's currency and divided by 100; tournament hands
		/// are added as they are and add no rake. In both cases the big-blind sums divide the
		/// unconverted amount by BBAmount, so AmountWon 250 with BBAmount 50 adds 5. The cast makes
		/// this a floating-point division, so a zero BBAmount gives infinity or NaN rather than an
		/// exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public WinningsData Add(ReportHandData reportHandData) {
			if (!reportHandData.IsTourney) {
				AmountWon += reportHandData.AmountWon.ConvertCurrencies(reportHandData.Currency, Currency) / 100.0;
				// All-in EV is the amount won plus the hand's AllInEvDiff.
				AllinEv += (reportHandData.AmountWon + reportHandData.AllInEvDiff).ConvertCurrencies(reportHandData.Currency, Currency) / 100.0;
				RakePaid += reportHandData.RakePaid.ConvertCurrencies(reportHandData.Currency, Currency) / 100.0;
			} else {
				AmountWon += reportHandData.AmountWon;
				AllinEv += reportHandData.AmountWon + reportHandData.AllInEvDiff;
			}
			AmountWonInBB += (double)reportHandData.AmountWon / reportHandData.BBAmount;
			AllInEvInBB += (double)(reportHandData.AmountWon + reportHandData.AllInEvDiff) / reportHandData.BBAmount;
			HandsCount++;
			return this;
		}

		/// <summary>
		/// When the units match, the amounts are summed as they are. Otherwise both sides must be
		/// currencies, and the other total is converted from its Currency. The big-blind sums and
		/// the hand count are always added unconverted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public WinningsData Add(WinningsData data) {
			if (data.AmountUnits == AmountUnits) {
				AmountWon += data.AmountWon;
				RakePaid += data.RakePaid;
				AllinEv += data.AllinEv;
			} else {
				if (!data.AmountUnits.IsCurrency() || !AmountUnits.IsCurrency()) {
					throw new InvalidOperationException(string.Format("Trying to combine WinningsData in {0} with  {1}", AmountUnits, data.AmountUnits));
				}
				AmountWon += data.AmountWon.ConvertCurrencies(data.Currency, Currency);
				RakePaid += data.RakePaid.ConvertCurrencies(data.Currency, Currency);
				AllinEv += data.AllinEv.ConvertCurrencies(data.Currency, Currency);
			}
			AmountWonInBB += data.AmountWonInBB;
			AllInEvInBB += data.AllInEvInBB;
			HandsCount += data.HandsCount;
			return this;
		}
	}
}
