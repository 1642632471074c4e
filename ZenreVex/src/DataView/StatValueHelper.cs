using ZenreVex.Config;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public static class StatValueHelper
    {
        public static StatValue GetStatValue(int cases, int opps)
        {
            return new StatValue(cases, opps);
        }

        /// <summary>
        /// Writes a single-digit value with a leading zero ("7" as "07", "7.5" as "07.5") when the
        /// HUD or popup setting asks for it; other text is returned as it is.
        /// </summary>
        public static string AddPrecedingZeroIfNeeded(string valueString, StatisticsViewContext context)
        {
            var isOn = context.IsHud ? ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats : ConfigPopupDataView.I.AddLeadingZeroToSingleDigitStats;
            if (isOn && !string.IsNullOrEmpty(valueString) && char.IsDigit(valueString[0]) && (valueString.Length == 1 || !char.IsDigit(valueString[1])))
                return "0" + valueString;
            return valueString;
        }
    }
}
