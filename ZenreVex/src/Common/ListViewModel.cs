using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// Editable list of models: Items holds one view model per model, and GetModel returns the
    /// edited models in the list's current order.
    /// </summary>
    public class ListViewModel<TModel, TViewModel> : ObservableObject where TViewModel : ViewModelBase<TModel>
    {
        private readonly UndoRedoManager _undoRedoManager;
        private readonly Func<TModel, TViewModel> _viewModelFactory;

        /// <summary>
        /// Without a factory, item view models are built by CreateViewModelInstance.
        /// </summary>
        public ListViewModel(List<TModel> model, UndoRedoManager undoRedoManager = null, Func<TModel, TViewModel> viewModelFactory = null)
        {
            _undoRedoManager = undoRedoManager;
            _viewModelFactory = viewModelFactory;
            Items = new ObservableCollection<TViewModel>(model.Select(x => _viewModelFactory != null ? _viewModelFactory(x) : CreateViewModelInstance(x)));
        }

        public ObservableCollection<TViewModel> Items { get; }

        public ICommand AddNewItemCommand => new RelayCommand(OnAddNewItemExecute);

        /// <summary>
        /// Builds the view model through its (model, setModel, parent) constructor, with this list
        /// as the parent.
        /// </summary>
        public virtual TViewModel CreateViewModelInstance(TModel model)
        {
            return (TViewModel)Activator.CreateInstance(typeof(TViewModel), model, true, this);
        }

        public virtual TModel CreateNewItemModel()
        {
            return Activator.CreateInstance<TModel>();
        }

        /// <summary>
        /// Adds a view model of a new model at the end of the list.
        /// </summary>
        public virtual void OnAddNewItemExecute()
        {
            TModel model = CreateNewItemModel();
            AddItem(_viewModelFactory != null ? _viewModelFactory(model) : CreateViewModelInstance(model));
        }

        public void AddItem(TViewModel item)
        {
            Items.Add(item);
        }

        /// <summary>
        /// A new list of new models, each written from its item view model (see
        /// ViewModelBase.GetModel); the items' own models are left as they were.
        /// </summary>
        public List<TModel> GetModel()
        {
            return Items.Select(x => x.GetModel()).ToList();
        }
    }
}
