using Microsoft.Practices.Prism.Events;

namespace Common.CompositeEvents
{
    /// <summary>
    /// Published with the saved instance whenever a settings singleton of type T is saved.
    /// </summary>
    public class SingletonChanged<T> : CompositePresentationEvent<T>
    {
    }
}
