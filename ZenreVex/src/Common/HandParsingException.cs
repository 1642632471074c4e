using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// A hand history that could not be parsed; Hh is its text.
    /// </summary>
    public class HandParsingException : Exception
    {
        public string Hh { get; }

        public HandParsingException(string hh, Exception innerException)
            : base("Hand history could not be parsed", innerException)
        {
            Hh = hh;
        }
    }
}
