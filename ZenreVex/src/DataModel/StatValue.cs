using System;
using System.Globalization;
using Common;
using ZenreVex.Config;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A stat as cases out of opportunities. Value is the hit percentage, or null when there were
    /// no opportunities.
    /// </summary>
    public class StatValue
    {
        public readonly int Cases;
        public readonly int Opps;

        public StatValue(int cases, int opps)
        {
            Cases = cases;
            Opps = opps;
        }

        public double? Value
        {
            get { return Opps > 0 ? (double)Cases / Opps * 100 : (double?)null; }
        }

        /// <summary>
        /// The value as a cell shows it: "--" without opportunities, one decimal below
        /// MaxValueToDisplayOneDecimal and whole numbers above, 100 written as 99 when so set.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (Value == null)
                    return "--";
                var value = Value.Value;
                if (ConfigDataViewGeneral.I.Display99InsteadOf100 && value.IsAlmostEqual(100))
                    value = 99;
                return value < ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal
                    ? Math.Round(value, 1).ToString(CultureInfo.InvariantCulture)
                    : Math.Round(value).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
