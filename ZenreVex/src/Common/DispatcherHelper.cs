/*
 * Runs actions on the WPF application's dispatcher thread, queuing them asynchronously or, when
 * already on that thread, running them at once.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using System.Threading;

namespace ZenreVex.Common
{
    public class DispatcherHelper
    {
        /// <summary>
        /// Read once at type initialisation; if no Application existed then, it stays null and both
        /// methods return null without running the action.
        /// </summary>
        public static Dispatcher? Dispatcher = Application.Current?.Dispatcher;

        public static DispatcherOperation? Invoke(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            return Dispatcher?.BeginInvoke(priority, action);
        }

        public static DispatcherOperation? InvokeIfNotSTA(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            if (Dispatcher?.Thread == Thread.CurrentThread)
            {
                action.Invoke();

                return null;
            }

            return Dispatcher?.BeginInvoke(priority, action);
        }

        public static bool IsMainThread()
		{
            return Dispatcher?.Thread == Thread.CurrentThread;
		}
    }
}
