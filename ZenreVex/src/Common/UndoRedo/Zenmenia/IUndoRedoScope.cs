namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// A part of an editor that keeps its own undo history.
    /// </summary>
    public interface IUndoRedoScope
    {
        UndoRedoManager UndoRedoManager { get; }
    }
}
