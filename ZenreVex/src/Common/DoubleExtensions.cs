/*
 * Rounding and string formatting helpers for doubles; their string output uses the invariant
 * culture, so separators do not depend on the machine's locale.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Common
{
	public static class DoubleExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double RoundAmountInBb(this double value)
		{
			// The bound is inclusive: 10 itself takes the Rounded(1) branch.
			if (value <= 10)
				return value.Rounded(1);
			return value.Rounded(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double RoundDeviation(this double value)
		{
			return Math.Round(value, 8);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringOrInfinityChar(this double value, int? round = 2)
		{
			// Infinities print as symbols; a null round prints the value at full precision.
			if (Double.IsPositiveInfinity(value))
				return "∞";

			if (Double.IsNegativeInfinity(value))
				return "-∞";

			if (round == null)
				return value.ToString(CultureInfo.InvariantCulture);
			return Math.Round(value, round.Value).ToString(CultureInfo.InvariantCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ToStringWithComma(this double value)
		{
			// Only exact whole millions get the M suffix: 3000000 formats as "3.00", which becomes
			// "3M", while 2500000 is not a multiple and falls through to the general path.
			if (value >= 1000000 && ((int)value % 1000000) == 0)
			{
				var millions = ((int)value / 1000000);
				string millionsString = millions.ToString("N2", CultureInfo.InvariantCulture);
				if (millionsString.EndsWith(".00"))
					millionsString= millionsString.Substring(0, millionsString.Length - 3);
				else if (millionsString.EndsWith(",00"))
					millionsString = millionsString.Substring(0, millionsString.Length - 3);

				return millionsString + "M";
			}

			// General path: 1234.5 gives "1,234.50" unchanged, while 1234 gives "1,234.00" trimmed
			// to "1,234".
			var stringValue = value.ToString("N2", CultureInfo.InvariantCulture).RemoveSpaces();

			if (stringValue.EndsWith(".00"))
				return stringValue.Substring(0, stringValue.Length - 3);
			if (stringValue.EndsWith(",00"))
				return stringValue.Substring(0, stringValue.Length - 3);

			return stringValue;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToInvariantString(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
