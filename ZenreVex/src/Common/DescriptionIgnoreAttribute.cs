using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// The description ignore flag attribute is used to mark properties that should be ignored by the <see cref="object.ToString()"/>
    /// implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DescriptionIgnoreAttribute : Attribute
    {
        #region constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionIgnoreAttribute"/> class.
        /// </summary>
        public DescriptionIgnoreAttribute()
        {
        }

        #endregion
    }
}
