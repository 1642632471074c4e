using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Published when a player's notes are saved after a note on one of his stats changed.
    /// </summary>
    public class NotesOnStatSaved : CompositePresentationEvent<NotesOnStatSavedEventArgs>
    {
    }
}
