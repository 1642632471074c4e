using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// The final attribute is used to mark the read only properties in the object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class FinalAttribute : Attribute
    {
        #region constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FinalAttribute"/> class.
        /// </summary>
        public FinalAttribute()
        {
        }

        #endregion
    }
}
