using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class EnumHelper
    {
        /// <summary>
        /// Every member of the enum, None included, in ascending order of value.
        /// </summary>
        public static IEnumerable<T> GetValues<T>() where T : struct, Enum
        {
            return (T[])Enum.GetValues(typeof(T));
        }

        /// <summary>
        /// The single-bit members of a flags enum that are set in value, in ascending order; for
        /// example SB | BTN gives SB, BTN. A zero member such as None and members that combine
        /// several bits are never given, so None gives nothing.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(T value) where T : struct, Enum
        {
            return GetValues<T>().Where(x => IsSingleBit(Convert.ToInt64(x)) && value.HasFlag(x));
        }

        static bool IsSingleBit(long bits)
        {
            return bits != 0 && (bits & (bits - 1)) == 0;
        }
    }
}
