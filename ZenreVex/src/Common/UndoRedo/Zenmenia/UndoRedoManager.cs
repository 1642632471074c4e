using System;
using System.Collections.Generic;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// The undo history of one editor: each list or page that can undo its edits is given its own
    /// manager, so undoing there never reaches another one's edits.
    /// An edit pushes the operation that reverses it. Undo runs the last step's operations in
    /// reverse order; what they push while running becomes the step Redo runs, and the other way
    /// round. Pushes made inside an UndoTransaction form one step.
    /// </summary>
    public class UndoRedoManager
    {
        private readonly Stack<List<Action>> undoSteps = new Stack<List<Action>>();
        private readonly Stack<List<Action>> redoSteps = new Stack<List<Action>>();
        private List<Action> transaction;
        private int transactionDepth;
        private bool isUndoing;
        private bool isRedoing;

        public bool HasUndoOperations => undoSteps.Count > 0;

        public bool HasRedoOperations => redoSteps.Count > 0;

        public void Push<T>(UndoRedoOperation<T> operation, T target, string name = "")
        {
            Record(() => operation.Execute(target));
        }

        public void Push<T>(Action<T> operation, T target, string name = "")
        {
            Push(new UndoRedoOperation<T>(operation), target, name);
        }

        /// <summary>
        /// Pushes an operation made for the object it runs on.
        /// </summary>
        public void Push<T>(UndoRedoOperation<T> operation)
        {
            Record(operation.Execute);
        }

        public void Undo()
        {
            if (undoSteps.Count == 0)
                return;

            isUndoing = true;
            try
            {
                Run(undoSteps.Pop());
            }
            finally
            {
                isUndoing = false;
            }
        }

        public void Redo()
        {
            if (redoSteps.Count == 0)
                return;

            isRedoing = true;
            try
            {
                Run(redoSteps.Pop());
            }
            finally
            {
                isRedoing = false;
            }
        }

        internal void StartTransaction()
        {
            if (transactionDepth++ == 0)
                transaction = new List<Action>();
        }

        /// <summary>
        /// Closing the outermost transaction stores its operations as one step; an empty one
        /// stores nothing.
        /// </summary>
        internal void EndTransaction()
        {
            if (--transactionDepth > 0)
                return;

            List<Action> step = transaction;
            transaction = null;
            if (step.Count > 0)
                (isUndoing ? redoSteps : undoSteps).Push(step);
        }

        /// <summary>
        /// Opens a transaction made without a manager (new UndoTransaction(name)), as one made
        /// with this manager opens itself; EndTransaction(transaction) closes it.
        /// </summary>
        public void StartTransaction(UndoTransaction transaction)
        {
            StartTransaction();
        }

        public void EndTransaction(UndoTransaction transaction)
        {
            EndTransaction();
        }

        private void Run(List<Action> step)
        {
            StartTransaction();
            try
            {
                for (int i = step.Count - 1; i >= 0; i--)
                    step[i]();
            }
            finally
            {
                EndTransaction();
            }
        }

        private void Record(Action operation)
        {
            // A new edit makes the undone steps unreachable.
            if (!isUndoing && !isRedoing)
                redoSteps.Clear();

            if (transactionDepth > 0)
                transaction.Add(operation);
            else
                (isUndoing ? redoSteps : undoSteps).Push(new List<Action> { operation });
        }
    }
}
