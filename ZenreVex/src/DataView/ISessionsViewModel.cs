using System;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A list of sessions of the chosen players, loaded on demand.
    /// </summary>
    public interface ISessionsViewModel : IDisposable
    {
        bool IsLoaded { get; set; }

        Task Load();
    }
}
