using System;

namespace ZenreVex.Annotations
{
    /// <summary>
    /// Marks a value that may be null: a method result, parameter, field or property. Code
    /// analysis reads it; it has no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event |
                    AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
