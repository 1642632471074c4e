using System;

namespace Common
{
    /// <summary>
    /// Marks a settings class whose page is built from its view model's properties rather than
    /// from a view written for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class AutoViewAttribute : Attribute
    {
    }
}
