namespace ZenreVex.Common
{
    using System;

    /// <summary>
    /// Window class name of a room's table windows, used to find its tables on screen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassNameAttribute : Attribute
    {
        public ClassNameAttribute(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }
}
