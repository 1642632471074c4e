/*
 * Names telemetry events with public static string fields that a static constructor fills; these
 * texts are what the telemetry service receives as event names. Telemetric subscribes to
 * application closing and to manual import start, and tracks them under ApplicationClosing and
 * ImportStarted. Other names reach Telemetric.TrackEvent or TrackEventOnce from callers. The
 * fields are writable, so a change made anywhere alters the name sent from then on.
 */
namespace ZenreVex.Telemetry
{
    public class TeleEvents
    {
        public static string ApplicationStarted;
        public static string MainWindowLoaded;
        public static string ConnectionToDbFailedOnStartUp;
        public static string StartupDbDialogFailed;
        public static string LoadingShutdownTimerElapsed;
        public static string ApplicationClosing;
        public static string HudShown;
        public static string EditorOpened;
        public static string FilterEditorOpened;
        public static string CustomFilterTested;
        public static string CustomFilterShownInEditorPreview;
        public static string ImportFromSideDatabaseStarted;
        public static string ImportStarted;
        public static string LightImportCompleted;
        public static string LightImportStopped;
        public static string BuildStatsCompleted;
        public static string BuildStatsStopped;
        public static string MemoryLimitReahed;
        public static string RunNotFromAdmin;

        /// <summary>
        /// This runs before any field is first used, so no caller reads a field before its text is
        /// assigned.
        /// </summary>
        static TeleEvents()
        {
            ApplicationStarted = "Application started";
            MainWindowLoaded = "Main window loaded";
            ConnectionToDbFailedOnStartUp = "Connection to db failed on startup";
            StartupDbDialogFailed = "Database dialog failed on startup";
            LoadingShutdownTimerElapsed = "Loading shut down timer elapsed";
            ApplicationClosing = "Application closing";
            HudShown = "Hud shown";
            EditorOpened = "Editor opened";
            FilterEditorOpened = "Filter editor opened";
            CustomFilterTested = "Custom filter tested";
            CustomFilterShownInEditorPreview = "Custom filter shown in editors preview";
            ImportFromSideDatabaseStarted = "Import from side database started";
            ImportStarted = "Import started";
            // Light import and build stats each have a completed and a stopped event, sent under
            // separate names.
            LightImportCompleted = "Light import completed";
            LightImportStopped = "Light import stopped";
            BuildStatsCompleted = "Build stats completed";
            BuildStatsStopped = "Build stats stopped";
            MemoryLimitReahed = "Memory limit reached";
            RunNotFromAdmin = "Run not from admin";
        }
    }
}
