/*
 * Keeps a static registry of view-model constructor delegates, keyed by model type, and builds
 * view models from it. Each registration arity, taking zero, one or two extra parameters, has its
 * own dictionary, so a model type can be registered once per arity. GetViewModel looks up the
 * delegate for typeof(T) in the matching dictionary and invokes it with the model and any extra
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
    public class ViewModelFactory
    {
        /// <summary>
        /// Values are stored as object because each model type has a different delegate type.
        /// </summary>
        private static Dictionary<Type, object> _viewModelContructors1;
        private static Dictionary<Type, object> _viewModelContructors2;
        private static Dictionary<Type, object> _viewModelContructors3;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterViewModel<T>(Func<T, ViewModelBase<T>> viewModelContructor)
        {
            // The key is the model type alone; the delegate's parameter types are not part of it.
            _viewModelContructors1.AddOrSet(typeof(T), viewModelContructor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterViewModel<T, TParam1>(Func<T, TParam1, ViewModelBase<T>> viewModelContructor)
        {
            _viewModelContructors2.AddOrSet(typeof(T), viewModelContructor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterViewModel<T, TParam1, TParam2>(Func<T, TParam1, TParam2, ViewModelBase<T>> viewModelContructor)
        {
            _viewModelContructors3.AddOrSet(typeof(T), viewModelContructor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ViewModelBase<T> GetViewModel<T>(T model)
        {
            return _viewModelContructors1.GetValue(typeof(T)).Cast<Func<T, ViewModelBase<T>>>()(model);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ViewModelBase<T> GetViewModel<T, TParam1>(T model, TParam1 param1)
        {
            // The cast expects exactly the delegate type registered for this model type, so
            // callers must pass the same TParam1 used at registration.
            return _viewModelContructors2.GetValue(typeof(T)).Cast<Func<T, TParam1, ViewModelBase<T>>>()(model, param1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ViewModelBase<T> GetViewModel<T, TParam1, TParam2>(T model, TParam1 param1, TParam2 param2)
        {
            return _viewModelContructors3.GetValue(typeof(T)).Cast<Func<T, TParam1, TParam2, ViewModelBase<T>>>()(model, param1, param2);
        }

        /// <summary>
        /// The dictionaries are created before any registration or lookup can run.
        /// </summary>
        static ViewModelFactory()
        {
            _viewModelContructors1 = new Dictionary<Type, object>();
            _viewModelContructors2 = new Dictionary<Type, object>();
            _viewModelContructors3 = new Dictionary<Type, object>();
        }
    }
}
