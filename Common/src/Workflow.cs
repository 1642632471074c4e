using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;

namespace Common
{
    /// <summary>
    /// Application-wide service locator: one registered instance per type, looked up by that type.
    /// </summary>
    public static class Workflow
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        private static readonly object lockObject = new object();

        public static readonly IEventAggregator EventAggregator = new EventAggregator();

        /// <summary>
        /// Registers instance under T, replacing any instance registered under T before.
        /// </summary>
        public static void RegisterInstance<T>(T instance)
        {
            lock (lockObject)
            {
                instances[typeof(T)] = instance;
            }
        }

        /// <summary>
        /// The instance registered under T, or null (default) when none is registered.
        /// </summary>
        public static T Get<T>()
        {
            lock (lockObject)
            {
                return instances.TryGetValue(typeof(T), out object instance) ? (T)instance : default(T);
            }
        }

        /// <summary>
        /// Whether an instance is registered under T.
        /// </summary>
        public static bool IsInitialized<T>()
        {
            lock (lockObject)
            {
                return instances.TryGetValue(typeof(T), out object instance) && instance != null;
            }
        }

        /// <summary>
        /// Like Get, but throws InvalidOperationException when nothing is registered under T.
        /// </summary>
        public static T GetOrThrow<T>()
        {
            lock (lockObject)
            {
                if (instances.TryGetValue(typeof(T), out object instance) && instance != null)
                    return (T)instance;
            }

            throw new InvalidOperationException($"No instance of {typeof(T).FullName} is registered in Workflow");
        }
    }
}
