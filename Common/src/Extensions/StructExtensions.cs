namespace Common.Extensions
{
    public static class StructExtensions
    {
        /// <summary>
        /// Whether the value equals its type's default, e.g. an all-zero Thickness.
        /// </summary>
        public static bool IsDefault<T>(this T value)
            where T : struct
        {
            return value.Equals(default(T));
        }
    }
}
