using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// A selectable element that tells when it is selected and unselected.
    /// </summary>
    public interface ISelectable<out T> : ISelectable
    {
        event Action<T> Selected;

        event Action<T> Unselected;
    }
}
