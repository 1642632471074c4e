// Stand-in for Prism's Microsoft.Practices.Prism.PubSubEvents (served by no registry).
using Microsoft.Practices.Prism.Events;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    /// <summary>
    /// An event with a payload, published and subscribed like CompositePresentationEvent.
    /// </summary>
    public class PubSubEvent<TPayload> : CompositePresentationEvent<TPayload>
    {
    }
}
