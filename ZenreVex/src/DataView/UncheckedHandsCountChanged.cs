using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Published when the count of a player's unchecked hands changes.
    /// </summary>
    public class UncheckedHandsCountChanged : CompositePresentationEvent<UncheckedHandsCountChangedEventArgs>
    {
    }
}
