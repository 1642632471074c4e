using System;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Groups the operations pushed until it is disposed into one undo step; transactions may nest.
    /// </summary>
    public class UndoTransaction : IDisposable
    {
        private readonly UndoRedoManager manager;

        public UndoTransaction(UndoRedoManager manager, string name = "")
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            manager.StartTransaction();
        }

        public void Dispose()
        {
            manager.EndTransaction();
        }
    }
}
