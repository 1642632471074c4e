/*
 * Wraps an ActionRow model's list of filter actions for editing, with selection and undo support.
 * Each insert or remove goes through InsertAction or RemoveAction, and each pushes the opposite
 * call onto the shared UndoRedoManager. Both also move selection among the actions and publish
 * ActionAdded or ActionRemoved. Any change to the Actions collection notifies the owning
 * StreetFilterOptionsViewModel and refreshes IsActionsEmpty. Loading from the model bypasses undo
 * and auto-selection.
 */
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Model;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ZenreVex.FilterEditor
{
    public class ActionRowViewModel : ViewModelBase<ActionRow>, ISelectable
    {
        #region Fields

        private readonly UndoRedoManager _undoRedoManager;

        /// <summary>
        /// This is true only while SetModel loads actions, so loaded actions are not auto-selected.
        /// </summary>
        private bool _isDeserializeMode;

        #endregion

        #region Constructors

        /// <summary>
        /// The loaded actions are added once the fields they need are set, before the row reports
        /// changes of its actions to its street.
        /// </summary>
        public ActionRowViewModel(ActionRow model, UndoRedoManager undoRedoManager, object parent) : base(model, false, parent)
        {
            _undoRedoManager = undoRedoManager;
            Actions = new ObservableCollection<ActionInFilterViewModel>();
            AddNewActionCommand = new RelayCommand<FilterActionTypes>(OnAddNewAction);
            RemoveActionCommand = new RelayCommand<ActionInFilterViewModel>(RemoveAction);
            SetModel(model);
            Actions.CollectionChanged += OnActionsChanged;
        }

        #endregion

        #region Methods

        public override void SetModel(ActionRow model)
        {
            _isDeserializeMode = true;
            // Passing pushUndo false keeps loading out of the undo history. Actions are appended
            // to whatever Actions already holds.
            model.Actions.ForEach(a => AddAction(new ActionInFilterViewModel(a, true, this), false));
            _isDeserializeMode = false;
        }

        public override ActionRow GetModel(ActionRow model)
        {
            // The model's list is replaced with models rebuilt from each view model in current
            // order, and the same instance is returned.
            model.Actions = Actions.Select(x => x.GetModel()).ToList();
            return model;
        }

        #endregion

        #region Properties

        public ObservableCollection<ActionInFilterViewModel> Actions
        {
            get { return _Actions; }
            set
            {
                _Actions = value;
                RaisePropertyChanged(nameof(Actions));
            }
        }
        private ObservableCollection<ActionInFilterViewModel> _Actions;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Selection events are published only on a real transition; assigning the same
                // value raises PropertyChanged but publishes nothing.
                bool isChanged = _isSelected != value;
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));

                if (isChanged && value)
                    EventAggregator.GetEvent<ActionRowSelected>().Publish(this);
                
                if (isChanged && !value)
                    EventAggregator.GetEvent<ActionRowUnselected>().Publish(this);
            }
        }
        private bool _isSelected;

        public bool IsActionsEmpty
        {
            // The getter always derives the value from Actions.Count; the setter exists to raise
            // the change notification, as OnActionsChanged does.
            get { return Actions.Count == 0; }
            set
            {
                _IsActionsEmpty = value;
                RaisePropertyChanged(nameof(IsActionsEmpty));
            }
        }
        private bool _IsActionsEmpty;

        public bool IsDefault
        {
            // A row counts as default exactly when it has no actions.
            get { return IsActionsEmpty; }
        }

        public bool IsFirstInList
        {
            get { return _IsFirstInList; }
            set
            {
                _IsFirstInList = value;
                RaisePropertyChanged(nameof(IsFirstInList));
            }
        }
        private bool _IsFirstInList;

        public RelayCommand<FilterActionTypes> AddNewActionCommand { get; set; }

        public RelayCommand<ActionInFilterViewModel> RemoveActionCommand { get; set; }

        #endregion

        #region Handlers

        private void OnAddNewAction(FilterActionTypes type)
        {
            // The new action's model is built from the chosen type through
            // FilterActionTypesHelper, then appended with undo recorded.
            AddAction(new ActionInFilterViewModel(
                new ActionInFilter(
                    FilterActionTypesHelper.GetActionType(type),
                    FilterActionTypesHelper.IsPlayersAction(type),
                    null),
                true,
                this));
        }

        private void OnActionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The StreetFilterOptionsViewModel found by FindParent is told first, then
            // IsActionsEmpty is refreshed.
            this.FindParent<StreetFilterOptionsViewModel>().OnChildRowItemsChanged(this);
            IsActionsEmpty = Actions.Count == 0;
        }

        #endregion

        #region Public Methods

        public void AddAction(ActionInFilterViewModel action, bool pushUndo = true)
        {
            // Appending is an insert at index Count, so it shares InsertAction's undo and
            // selection behaviour.
            InsertAction(Actions.Count, action, pushUndo);
        }

        public void InsertAction(int index, ActionInFilterViewModel action, bool pushUndo = true)
        {
            using (var transaction = new UndoTransaction(_undoRedoManager, "InsertActoin"))
            {
                if (pushUndo)
                    _undoRedoManager.Push(new UndoRedoOperation<ActionRowViewModel>(arvm => arvm.RemoveAction(action)), this, "");

                Actions.Insert(index, action);

                // Newly added actions become selected, except while loading.
                if (!_isDeserializeMode && !action.IsSelected)
                    action.IsSelected = true;

                EventAggregator.GetEvent<ActionAdded>().Publish(action);
            }
        }

        public void RemoveAction(ActionInFilterViewModel action)
        {
            using (var transaction = new UndoTransaction(_undoRedoManager, "RemoveActoin"))
            {
                // The index is captured before removal so undo reinserts at the same position;
                // removing index 1 of three pushes InsertAction(1, action).
                int index = Actions.IndexOf(action);

                action.IsSelected = false;
                _undoRedoManager.Push(new UndoRedoOperation<ActionRowViewModel>(arvm => arvm.InsertAction(index, action)), this, "");

                Actions.Remove(action);

                // Selection moves to the item that shifted into the freed slot, or else to the new
                // last item. Removing index 2 of three leaves Count 2, so Actions[1] is selected;
                // removing the only action selects nothing.
                if (Actions.Count > index)
                    Actions[index].IsSelected = true;
                else if (Actions.Count > 0)
                    Actions.Last().IsSelected = true;

                // ActionRemoved is published after the list and selection are already updated.
                EventAggregator.GetEvent<ActionRemoved>().Publish(action);
            }
        }

        #endregion
    }
}
