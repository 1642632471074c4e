using System.Globalization;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's cash game win rate in big blinds per 100 hands.
    /// </summary>
    public class CashWinRateViewLogical : SystemStatViewLogical
    {
        public CashWinRateViewLogical(CashWinRateCellContent content, StatisticsViewData data, StatisticsViewContext context)
        {
            Update(content, data, context);
        }

        /// <summary>
        /// Null while the player has no cash hands.
        /// </summary>
        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            var winData = data.Psd?.WinnningsSummary?.CashWinData;
            return winData == null || winData.HandsCount == 0 ? (double?)null : winData.WinRate;
        }

        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
        {
            var value = GetValue(data, context);
            return value.HasValue ? value.Value.Rounded(1).ToString(CultureInfo.InvariantCulture) : "--";
        }

        public override string StatName => "Cash win rate, BB/100";
    }
}
