// Stand-in for Prism 4's Microsoft.Practices.Prism.Events (Prism 4 is served by no registry).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event with a payload: Publish calls every subscriber, on the publishing thread, in the
    /// order they subscribed.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (subscribers)
                subscribers.Add(action);
        }

        /// <summary>
        /// Removes the first subscription of the action; nothing happens when it is not subscribed.
        /// </summary>
        public void Unsubscribe(Action<TPayload> action)
        {
            lock (subscribers)
                subscribers.Remove(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
                current = subscribers.ToArray();
            foreach (var action in current)
                action(payload);
        }
    }
}
