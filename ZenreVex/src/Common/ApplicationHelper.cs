/*
 * Shuts the application down at most once, guarded by a static flag. ShutDown first closes every
 * window through DispatcherHelper.InvokeIfNotSTA, and shows a ShutDownWindow when an initialized
 * PsdCache reports changes after auto import. It then runs ShutDownExecute, which publishes
 * ApplicationClosing, stops the bundled database server if it is active, and finally disposes the
 * GCNotifier and calls Application.Current.Shutdown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ZenreVex.Database;
using Common;

namespace ZenreVex.Common
{
    public class ApplicationHelper
    {
        /// <summary>
        /// Set by the first ShutDown call and never cleared here, so any later call only logs a
        /// warning and returns.
        /// </summary>
        public static bool IsShuttingDown;

        public static bool IsUnhandledExceptionCatched;

        public static void ShutDown()
        {
            LogSessions.Main.EnterMethod("ApplicationHelper.ShutDown");
            if (IsShuttingDown)
            {
                LogSessions.Main.LogWarning("Trying to shutdown when IsShuttingDown == true");
                LogSessions.Main.LeaveMethod("ApplicationHelper.ShutDown");
                return;
            }
            IsShuttingDown = true;
            LogSessions.Main.LogMessage("Shutting down. IsMainThread = " + DispatcherHelper.IsMainThread());
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                CloseAllWindows();
                if (Workflow.IsInitialized<PsdCache>() && (Workflow.Get<PsdCache>()?.HasChangedAfterAutoImport() ?? false))
                {
                    new ShutDownWindow().Show();
                }
            });
            // On the main thread, ShutDownExecute is moved to a task so this call returns without
            // waiting for the server to stop.
            if (DispatcherHelper.IsMainThread())
            {
                Task.Factory.StartNew(ShutDownExecute);
            }
            else
            {
                ShutDownExecute();
            }

            LogSessions.Main.LeaveMethod("ApplicationHelper.ShutDown");
        }

        private static void ShutDownExecute()
        {
            LogSessions.Main.EnterMethod("ApplicationHelper.ShutDownExecute");

            // Published before the server stops, so subscribers still have the database available.
            Workflow.EventAggregator?.GetEvent<global::Common.CompositeEvents.ApplicationClosing>().Publish(null);
            
            if (PgBundledServerHelper.IsServerActive(ConfigDbServer.I.DataDirectory, LogSessions.Database))
            {
                LogSessions.Database.LogMessage("Stopping bundled server");
                PgBundledServerHelper.StopServer(ConfigDbServer.I.DataDirectory, LogSessions.Database);
                LogSessions.Database.LogMessage("BundledServerStopped");
            }

            // Shutdown runs only after StopServer has returned.
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                Workflow.Get<GCNotifier>()?.Dispose();
                Application.Current.Shutdown();
            });

            LogSessions.Main.LeaveMethod("ApplicationHelper.ShutDownExecute");
        }

        public static void CloseAllWindows()
        {
            // Iterates from the end because closing a window can remove it from the collection.
            // For example, with 3 windows the indices 2, 1, 0 stay valid as the count shrinks, and
            // a failing Close does not stop the rest.
            for (var i = Application.Current.Windows.Count - 1; i >= 0; i--)
            {
                try
                {
                    Application.Current.Windows[i]?.Close();
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }
    }
}
