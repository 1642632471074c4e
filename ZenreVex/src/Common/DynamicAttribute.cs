using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Marker with no data that can be placed on properties and fields only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DynamicAttribute : Attribute
    {
        #region constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicAttribute"/> class.
        /// </summary>
        public DynamicAttribute()
        {
        }

        #endregion
    }
}
