using System;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits an entity in an OK/Cancel dialog that shows the view model the factory makes for it.
    /// </summary>
    public class MultiEntityEditorService<T, TViewModel> : IMultiEntityEditorService<T>
        where T : MultiEntity
        where TViewModel : MultiEntityViewModel<T>
    {
        private readonly Func<T, TViewModel> viewModelFactory;

        public MultiEntityEditorService(Func<T, TViewModel> viewModelFactory)
        {
            this.viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
        }

        /// <summary>
        /// On OK the edits are written into entity itself, so the loaded copy in the repository
        /// shows them, and the entity is saved to its file. An entity whose editing is blocked (a
        /// locked pack entity) is never written.
        /// </summary>
        public void ShowEditor(T entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            TViewModel viewModel = viewModelFactory(entity);
            if (new DialogService().ShowOkCancelDialog(viewModel) == null || viewModel.IsEditingBlocked)
                return;

            viewModel.GetModel(entity).SaveEntity();
        }

        /// <summary>
        /// The edited entity is a copy; entity itself is left as it was and nothing is saved.
        /// </summary>
        public T ShowEditorDialog(T entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            return new DialogService().ShowOkCancelDialog(viewModelFactory(entity));
        }
    }
}
