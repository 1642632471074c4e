namespace ZenreVex.Common
{
    /// <summary>
    /// Reads and writes fields of a few bits packed into a long; start is the lowest bit of the
    /// field.
    /// </summary>
    public static class BitHelper
    {
        public static long GetBits(long data, int count, int start)
        {
            return (data >> start) & ((1L << count) - 1);
        }

        public static int GetBits(this int data, int count, int start)
        {
            return (int)GetBits((long)data, count, start);
        }

        public static long SetBits(long data, long value, int count, int start)
        {
            long mask = ((1L << count) - 1) << start;
            return (data & ~mask) | ((value << start) & mask);
        }

        public static bool GetBoolFromBits(long data, int bit)
        {
            return GetBits(data, 1, bit) != 0;
        }

        public static long SetBool(long data, int bit, bool value)
        {
            return SetBits(data, value ? 1 : 0, 1, bit);
        }

        /// <summary>
        /// Counts the bits of data that are set (value true) or clear (value false).
        /// </summary>
        public static int GetBitsCount(int data, bool value)
        {
            int set = 0;
            for (uint bits = (uint)data; bits != 0; bits >>= 1)
                set += (int)(bits & 1);
            return value ? set : 32 - set;
        }
    }
}
