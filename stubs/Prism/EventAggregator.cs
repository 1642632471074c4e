// Stand-in for Prism 4's Microsoft.Practices.Prism.Events (Prism 4 is served by no registry).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Hands out one event object per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var e))
                    events.Add(typeof(TEventType), e = new TEventType());
                return (TEventType)e;
            }
        }
    }
}
