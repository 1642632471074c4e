using Microsoft.Practices.Prism.Events;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published with the hand when the auto import has saved a new hand.
    /// </summary>
    public class HandAutoImported : CompositePresentationEvent<Hand>
    {
    }
}
