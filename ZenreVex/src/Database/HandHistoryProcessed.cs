using Microsoft.Practices.Prism.Events;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published with the hand when its statistics have been built.
    /// </summary>
    public class HandHistoryProcessed : CompositePresentationEvent<Hand>
    {
    }
}
