using ClientServerCommon;

namespace ZenreVex
{
    /// <summary>
    /// Told how the program's loading goes, e.g. by the splash screen, the connection to the
    /// licence server included.
    /// </summary>
    public interface ILoadStatusObserver : IConnectionObserver
    {
        void OnStatusChanged(string newStatus);

        /// <summary>
        /// The database dialog of start-up opens, because the database server could not be
        /// reached.
        /// </summary>
        void OnStartupDialogOpened();

        /// <summary>
        /// Success is false when the dialog was cancelled and loading stops.
        /// </summary>
        void OnStartupDialogClosed(bool success);
    }
}
