namespace ZenreVex.Common
{
    using System;
    using ZenreVex.Hud;

    /// <summary>
    /// Hand history converters that can feed a room's hands, in the order they are listed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HhConvertersAttribute : Attribute
    {
        public HhConvertersAttribute(params HhConverters[] converters)
        {
            Converters = converters;
        }

        public HhConverters[] Converters { get; }
    }
}
