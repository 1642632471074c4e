using System;

namespace Common
{
    /// <summary>
    /// Event data carrying one value, such as the newly selected colour.
    /// </summary>
    public class SingleValueEventArgs<T> : EventArgs
    {
        public SingleValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
