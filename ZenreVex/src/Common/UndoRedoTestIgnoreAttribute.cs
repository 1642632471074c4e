using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Marker with no data for properties and fields; unlike the other markers here it is not
    /// sealed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class UndoRedoTestIgnoreAttribute : Attribute
    {
        #region constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoTestIgnoreAttribute"/> class.
        /// </summary>
        public UndoRedoTestIgnoreAttribute()
        {
        }

        #endregion
    }
}
