using Microsoft.Practices.Prism.Events;

namespace Common.CompositeEvents
{
    /// <summary>
    /// Published, with no payload, when the application begins to shut down.
    /// </summary>
    public class ApplicationClosing : CompositePresentationEvent<object>
    {
    }
}
