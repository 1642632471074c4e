using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published, with no payload, when the user starts an import or a statistics build.
    /// </summary>
    public class ManualImportStarted : CompositePresentationEvent<object>
    {
    }
}
