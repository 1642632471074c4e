namespace ZenreVex.Common
{
    using System;

    /// <summary>
    /// Display name of an enum member, for example a room's full name; it may differ from the member
    /// identifier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NameAttribute : Attribute
    {
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
