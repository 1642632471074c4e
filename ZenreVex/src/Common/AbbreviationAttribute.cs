namespace ZenreVex.Common
{
    using System;

    /// <summary>
    /// Short label of an enum member, for example a room's abbreviation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class AbbreviationAttribute : Attribute
    {
        public AbbreviationAttribute(string abbreviation)
        {
            Abbreviation = abbreviation;
        }

        public string Abbreviation { get; }
    }
}
