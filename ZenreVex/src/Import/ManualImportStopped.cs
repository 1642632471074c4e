using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published, with no payload, when a user-started import or statistics build has ended,
    /// finished or stopped.
    /// </summary>
    public class ManualImportStopped : CompositePresentationEvent<object>
    {
    }
}
