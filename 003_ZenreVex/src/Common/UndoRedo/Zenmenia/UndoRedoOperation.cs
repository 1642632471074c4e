using System;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// An operation that reverses an edit, run on the object the edit was made on.
    /// </summary>
    public class UndoRedoOperation<T>
    {
        private readonly Action<T> operation;

        public UndoRedoOperation(Action<T> operation)
        {
            this.operation = operation ?? throw new ArgumentNullException(nameof(operation));
        }

        public void Execute(T target)
        {
            operation(target);
        }
    }
}
