using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Content whose data is loaded off the UI thread before it is shown, and that can ask to be
    /// loaded again.
    /// </summary>
    public interface IRequireLoad
    {
        event Action ReloadRequested;

        void Load();

        void Reload();
    }
}
