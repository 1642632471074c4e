using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// A focusable element that tells when it gets and loses the focus.
    /// </summary>
    public interface IFocusable<out T> : IFocusable
    {
        event Action<T> GotFocus;

        event Action<T> LostFocus;
    }
}
