namespace ZenreVex.Common
{
    using System;
    

    /// <summary>
    /// The compare ignore flag attribute is used to mark properties that should be ignored by the <see cref="object.Equals(object)"/>
    /// implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class CompareIgnoreAttribute : Attribute
    {
        #region constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareIgnoreAttribute"/> class.
        /// </summary>
        public CompareIgnoreAttribute()
        {
        }

        #endregion
    }
}
