// Stand-in for Prism 4's Microsoft.Practices.Prism.Events (Prism 4 is served by no registry).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event with a payload: Publish calls every subscriber, on the publishing thread, in the
    /// order they subscribed.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<(Action<TPayload> Action, WeakReference Target, MethodInfo Method)> subscribers = new List<(Action<TPayload>, WeakReference, MethodInfo)>();

        /// <summary>
        /// As in Prism 4, the subscriber's target is held by a weak reference, so subscribing keeps
        /// no object alive and a collected subscriber is dropped. A delegate without a target, or
        /// on a compiler-made closure that only the delegate holds, is kept as it is.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            bool keep = action.Target == null || action.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false);
            lock (subscribers)
                subscribers.Add(keep ? (action, null, null) : (null, new WeakReference(action.Target), action.Method));
        }

        /// <summary>
        /// Removes the first subscription of the action; nothing happens when it is not subscribed.
        /// </summary>
        public void Unsubscribe(Action<TPayload> action)
        {
            lock (subscribers)
            {
                int index = subscribers.FindIndex(x => GetAction(x) == action);
                if (index >= 0)
                    subscribers.RemoveAt(index);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
            {
                subscribers.RemoveAll(x => x.Action == null && !x.Target.IsAlive);
                current = subscribers.Select(GetAction).ToArray();
            }
            foreach (var action in current)
                action?.Invoke(payload);
        }

        private static Action<TPayload> GetAction((Action<TPayload> Action, WeakReference Target, MethodInfo Method) subscriber)
        {
            object target = subscriber.Target?.Target;
            return subscriber.Action ?? (target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, subscriber.Method));
        }
    }
}
