using System;

namespace Common
{
    public static class NullableExtensions
    {
        public static T? NullableValue<T>(this T value) where T : struct
        {
            return value;
        }

        /// <summary>
        /// Runs action on the value when there is one.
        /// </summary>
        public static void IfNotNull<T>(this T? value, Action<T> action) where T : struct
        {
            if (value.HasValue)
                action(value.Value);
        }
    }
}
