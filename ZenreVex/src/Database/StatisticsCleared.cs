using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published, with no payload, when all built statistics have been deleted.
    /// </summary>
    public class StatisticsCleared : CompositePresentationEvent<object>
    {
    }
}
