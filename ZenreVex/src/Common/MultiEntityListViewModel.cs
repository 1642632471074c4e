using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// A list of every loaded entity of a type, from the Repository registered in Workflow.
    /// </summary>
    public class MultiEntityListViewModel<TModel, TViewModel> : ListViewModel<TModel, TViewModel>
        where TModel : MultiEntity
        where TViewModel : ViewModelBase<TModel>
    {
        public MultiEntityListViewModel(UndoRedoManager undoRedoManager, Func<TModel, TViewModel> viewModelFactory)
            : base(Workflow.Get<Repository<TModel>>()?.ListObjects ?? new List<TModel>(), undoRedoManager, viewModelFactory)
        {
        }

        /// <summary>
        /// Entity view models are built through their (model) constructor, as MultiEntityViewModel's.
        /// </summary>
        public override TViewModel CreateViewModelInstance(TModel model)
        {
            return (TViewModel)Activator.CreateInstance(typeof(TViewModel), model);
        }
    }
}
