using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Published when a hand changes the statistics of a player held in memory.
    /// </summary>
    public class PsdChanged : CompositePresentationEvent<PsdChangedEventArgs>
    {
    }
}
