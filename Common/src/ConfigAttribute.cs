using System;

namespace Common
{
    /// <summary>
    /// Marks a settings class (a SingleFileObject) as a page of the program's settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ConfigAttribute : Attribute
    {
    }
}
