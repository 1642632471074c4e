using Common;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    public static class UndoRedoHelper
    {
        /// <summary>
        /// Loads model into the view model, pushing the load of a copy of what it held before, so
        /// undo puts that back (and, loading through here again, makes redo possible).
        /// </summary>
        public static void SetModel<T>(ViewModelBase<T> viewModel, T model, UndoRedoManager undoRedoManager, ObjectCopierProto copier)
            where T : class
        {
            T previous = copier.Clone(viewModel.GetModel());
            undoRedoManager.Push<ViewModelBase<T>>(x => SetModel(x, previous, undoRedoManager, copier), viewModel);
            viewModel.SetModel(model);
        }
    }
}
