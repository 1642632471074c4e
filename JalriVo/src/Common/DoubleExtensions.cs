/*
 * Compares doubles within a tolerance: two values count as equal when their absolute difference is
 * strictly below the precision, which defaults to 0.0001.
 */
using System;
using System.Runtime.CompilerServices;

namespace JalriVo.Common
{
    public static class DoubleExtensions
    {
        public static bool IsAlmostEqual(this double value, double value1, double precision = 0.0001)
        {
            return Math.Abs(value - value1) < precision;
        }

        public static bool IsAlmostZero(this double value, double precision = 0.0001)
        {
            return value.IsAlmostEqual(0, precision);
        }
    }
}
