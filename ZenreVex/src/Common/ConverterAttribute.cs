namespace ZenreVex.Common
{
    using System;
    

    /// <summary>
    /// The converter attribute is used to specify an object conversion type for a member inside a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ConverterAttribute : Attribute
    {
        #region fields

        /// <summary>
        /// The converter type.
        /// </summary>
        private Type converterType;

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the converter type.
        /// </summary>
        public Type ConverterType
        {
            get
            {
                return this.converterType;
            }

            set
            {
                this.converterType = value;
            }
        }

        #endregion
    }
}
