using System;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// An operation that reverses an edit, run on the object the edit was made on.
    /// </summary>
    public class UndoRedoOperation<T>
    {
        private readonly Action<T> operation;
        private readonly T target;

        public UndoRedoOperation(Action<T> operation)
        {
            this.operation = operation ?? throw new ArgumentNullException(nameof(operation));
        }

        /// <summary>
        /// An operation made for the given object, run by Execute().
        /// </summary>
        public UndoRedoOperation(Action<T> operation, T target) : this(operation)
        {
            this.target = target;
        }

        public void Execute(T target)
        {
            operation(target);
        }

        public void Execute()
        {
            operation(target);
        }
    }
}
