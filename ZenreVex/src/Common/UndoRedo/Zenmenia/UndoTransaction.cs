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

        /// <summary>
        /// A transaction a manager opens and closes itself (UndoRedoManager.StartTransaction and
        /// EndTransaction), for one kept open across several calls, such as a whole drag.
        /// </summary>
        public UndoTransaction(string name)
        {
        }

        public void Dispose()
        {
            manager.EndTransaction();
        }
    }
}
