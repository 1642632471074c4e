using System;

namespace Common
{
    /// <summary>
    /// Rounding and comparisons with a tolerance, so floating noise in amounts is not read as a
    /// real difference.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// The value rounded to digits decimal places (two by default, as amounts are), halves away
        /// from zero: 7.46 with 1 gives 7.5, 2.5 with 0 gives 3, and 18.549999 gives 18.55.
        /// </summary>
        public static double Rounded(this double value, int digits = 2)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static bool IsAlmostEqual(this double value, double value1, double precision = 0.0001)
        {
            // The bound is strict, so a difference exactly equal to the precision counts as
            // unequal. Equal infinities (an open bound) are equal, though their difference is not a
            // number.
            return value == value1 || Math.Abs(value - value1) < precision;
        }

        /// <summary>
        /// Two nulls are equal, a null never equals a number, and two numbers are compared with
        /// the tolerance.
        /// </summary>
        public static bool IsAlmostEqual(this double? value, double? value1, double precision = 0.0001)
        {
            if (value == null || value1 == null)
                return value == null && value1 == null;

            return value.Value.IsAlmostEqual(value1.Value, precision);
        }

        public static bool IsAlmostZero(this double value, double precision = 0.0001)
        {
            return value.IsAlmostEqual(0, precision);
        }
    }
}
