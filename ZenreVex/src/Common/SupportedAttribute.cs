namespace ZenreVex.Common
{
    using System;

    /// <summary>
    /// Marker with no data: the room is supported directly, with its own table windows, rather than
    /// only through history converters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SupportedAttribute : Attribute
    {
        public SupportedAttribute()
        {
        }
    }
}
