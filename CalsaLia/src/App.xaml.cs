/*
 * Starts the WPF application and routes every unhandled exception to a fatal-error path. OnStartup
 * applies any configured UI language, then stops early when the runtime is too old, when a 32-bit
 * OS lacks the bundled binaries, or when another instance exists. Only after these checks does it
 * attach the three exception handlers, register shared services and start InitHelpers. InitHelpers
 * shows a splash screen while loading, then swaps in the main window. Both exception handlers log,
 * send telemetry, show a topmost critical-error dialog and shut down, sharing a flag so the
 * dispatcher handler acts only once.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;
using Gurock.SmartInspect;
using ZenreVex.Telemetry;
using Application = System.Windows.Application;
using TaskScheduler = System.Threading.Tasks.TaskScheduler;
using TextBlock = System.Windows.Controls.TextBlock;
using Window = System.Windows.Window;

namespace CalsaLia
{
    public partial class App
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            LanguageHelper.OnPreviewApplicatonLoading();

            // When no custom language is configured, the thread cultures and element language stay
            // at their defaults.
            if (ZenreVex.Config.ConfigLanguage.I.CustomLanguage != null)
            {
                // Only English maps to "en-US". Every other configured language falls back to "ru".
                var lang = ZenreVex.Config.ConfigLanguage.I.CustomLanguage == ZenreVex.Common.Languages.English ? "en-US" : "ru";

                Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);

                // WPF elements take their Language from this metadata rather than from the thread
                // culture, so without the override bindings would keep formatting with the default
                // language.
                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            }

            if (!DotNetVersionHelper.Is46RCOrHigher())
            {
                var link = new Hyperlink(new Run(@".Net Framework 4.6"))
                {
                    NavigateUri = new Uri(@"http://www.google.com/?gws_rd=cr,ssl&ei=CJxOVuD1IYKLuwSsm4CACw#q=.net+framework+4.6")
                };

                // Clicking the link opens the URI through the shell's default handler and then
                // shuts down. Closing the window without clicking falls through to the Shutdown
                // call after ShowDialog.
                link.RequestNavigate += (sender, e1) =>
                {
                    Process.Start(e1.Uri.ToString());

                    ApplicationHelper.ShutDown();
                };

                var alertWindow = new Window
                {
                    Content = new TextBlock { FontSize = 18, Margin = new Thickness(20) }.WithInlines(
                        new Run(@"Please, install "),
                        link)
                };

                alertWindow.SizeToContent = SizeToContent.WidthAndHeight;

                alertWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                alertWindow.ShowDialog();

                Application.Current?.Shutdown();

                return;
            }

            // Both conditions must hold. A 32-bit OS still proceeds when the bundled server bin
            // directory exists.
            if (!Environment.Is64BitOperatingSystem &&
                !Directory.Exists(PgBundledServerHelper.PgsqlBinDirectory))
            {
                const string alert = @"32bit OS is not supported by this instanse. Please, download 32bit installer of CalsaLia";

                MessageBox.Show(alert);

                ApplicationHelper.ShutDown();

                return;
            }

            if (ApplicationInstanceHelper.IsAnotherInstanceExisted(5000))
            {
                MessageBox.Show(@"Another process of ""CalsaLia.exe"" running.");

                Current.Shutdown();

                return;
            }

            // The handlers are attached only after the early exits, so failures in the checks
            // above do not reach these handlers.
            Dispatcher.UnhandledException += OnDispatcherUnhandledException;
            UnhandledExceptionMonitor.UnhandledException += exception =>
            {
                OnUnhandledException(exception);
            };
            TaskScheduler.UnobservedTaskException += (b, c) => OnUnhandledException(c.Exception);

            Workflow.RegisterInstance(System.Windows.Application.Current.Dispatcher);

            Workflow.RegisterInstance(new GCNotifier(new GCLogger(), 50));

            // Closing the splash screen leaves no open window until the main window is shown.
            // Under the default last-window mode, WPF would end the application in that gap.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            InitHelpers();
        }

        /// <summary>
        /// This is async void, so an exception thrown after the await is posted to the dispatcher
        /// and reaches OnDispatcherUnhandledException.
        /// </summary>
        async void InitHelpers()
        {
            Telemetric.TrackEvent(TeleEvents.ApplicationStarted);

            var splashScreenViewModel = new SplashScreenViewModel();
            var splashScreen = new SplashScreen { DataContext = splashScreenViewModel };
            splashScreen.Show();

            // The timing covers only the metadata load, not the Loader call that follows.
            var stopwatch = Stopwatch.StartNew();
            ModelModule.LoadProtoMetadata();
            stopwatch.Stop();
            Telemetric.Main.TrackMetric(TeleMetrics.ConvertionFromOldTime, stopwatch.ElapsedMilliseconds, null);

            // A false result from the loader shuts down without ever showing the main window.
            if (await Loader.LoadAsync(splashScreenViewModel))
            {
                splashScreen.Close();

                new MainWindow { DataContext = new MainWindowViewModel() }.Show();
            }
            else
            {
                ApplicationHelper.ShutDown();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUnhandledException(Exception ex)
        {
            // Setting the flag first makes OnDispatcherUnhandledException ignore any later
            // main-thread exceptions. This method itself does not return early when the flag is
            // already set.
            ApplicationHelper.IsUnhandledExceptionCatched = true;

            // During shutdown, the exception is only logged, without the Fatal level, and no
            // dialog is shown.
            if (ApplicationHelper.IsShuttingDown)
            {
                LogSessions.Main.LogException(@"Unhanlded exception while shutting down in a background thread", ex);
                return;
            }

            LogSessions.Main.LogException(@"Unhandled exception in background thread", ex, Level.Fatal);

            Telemetric.Main.TrackException(
                ex,
                new Dictionary<string, string> { { "Is Fatal", "true" } });
            // Telemetry is flushed before the dialog blocks, so the report is sent even if the
            // user never dismisses it.
            Telemetric.Main.Flush();

            // The dialog is queued at Send, the highest dispatcher priority. A non-null result is
            // waited on so that ShutDown runs only after the dialog closes.
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                var window = new CriticalErrorDialogWindow
                {
                    DataContext = new CriticalErrorDialogViewModel(ex),
                    Topmost = true
                };

                window.ShowDialog();
            }, DispatcherPriority.Send)?.Wait();

            ApplicationHelper.ShutDown();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDispatcherUnhandledException(
            object sender,
            DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs)
        {
            // When the flag is already set, Handled stays false, so the exception is left to WPF's
            // default handling.
            if (ApplicationHelper.IsUnhandledExceptionCatched)
            {
                return;
            }

            ApplicationHelper.IsUnhandledExceptionCatched = true;

            if (ApplicationHelper.IsShuttingDown)
            {
                LogSessions.Main.LogException(
                    @"Unhanlded exception while shutting down in the main thread",
                    dispatcherUnhandledExceptionEventArgs.Exception);
                dispatcherUnhandledExceptionEventArgs.Handled = true;
                return;
            }

            LogSessions.Main.LogException(@"Unhandled exception in main thread", dispatcherUnhandledExceptionEventArgs.Exception, Level.Fatal);

            Telemetric.Main.TrackException(
                dispatcherUnhandledExceptionEventArgs.Exception,
                new Dictionary<string, string> { { "Is Fatal", "true" } });
            Telemetric.Main.Flush();

            // Marking the exception handled stops WPF from tearing the application down itself.
            // The dialog can then run and ShutDown ends the process in a controlled way.
            dispatcherUnhandledExceptionEventArgs.Handled = true;

            new CriticalErrorDialogWindow
            {
                DataContext = new CriticalErrorDialogViewModel(dispatcherUnhandledExceptionEventArgs.Exception),
                Topmost = true
            }.ShowDialog();

            ApplicationHelper.ShutDown();
        }
    }
}
