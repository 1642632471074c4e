/*
 * Marker attribute for properties and fields. It carries no data or behavior of its own.
 */
namespace ZenreVex.Common
{
    using System;

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class InitialAttribute : Attribute
    {
        #region constructor and destructor

        public InitialAttribute()
        {
        }

        #endregion
    }
}
