/*
 * Wraps a possibly null object so that it can be compared and shown like any other value.
 */
using System;
using System.Runtime.CompilerServices;

namespace Common
{
    public class NullableContainer : IEquatable<NullableContainer>
    {
        public readonly object Value;

        public NullableContainer(object value)
        {
            Value = value;
        }

        /// <summary>
        /// True when the wrapped object is null.
        /// </summary>
        public bool IsNull
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Value == null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(NullableContainer other)
        {
            // Compares values, so equal boxed value types count as equal; a null argument
            // returns false.
            return !ReferenceEquals(other, null) && object.Equals(Value, other.Value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns null rather than an empty string when the wrapped object is null.
            return Value?.ToString();
        }
    }
}
