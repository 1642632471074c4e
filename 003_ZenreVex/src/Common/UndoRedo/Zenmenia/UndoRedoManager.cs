namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// The undo history of one editor: each list or page that can undo its edits is given its own
    /// manager, so undoing there never reaches another one's edits.
    /// </summary>
    public class UndoRedoManager
    {
    }
}
