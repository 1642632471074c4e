namespace Common
{
    /// <summary>
    /// Character tests for parsing numbers in text. Only the ASCII digits '0' to '9' count as
    /// digits.
    /// </summary>
    public static class CharExtensions
    {
        public static bool IsDigit(this char c)
        {
            return c >= '0' && c <= '9';
        }

        public static bool IsNonZeroDigit(this char c)
        {
            return c >= '1' && c <= '9';
        }

        public static bool IsPointOrComma(this char c)
        {
            return c == '.' || c == ',';
        }

        public static bool IsDigitPointOrComma(this char c)
        {
            return c.IsDigit() || c.IsPointOrComma();
        }
    }
}
