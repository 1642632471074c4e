using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
	public class FilterActionTabViewModel : ViewModelBase<Filter>, ISelectable, ISelectionScope, IUndoRedoScope
	{
		#region Fields
		private UndoRedoManager undoRedoManager;
		private bool isInitializing;
		private bool isSelected;
		private bool isStreetsOr;
		private bool isDefault;
		private StreetFilterOptionsViewModel preflopOptions;
		private StreetFilterOptionsViewModel flopOptions;
		private StreetFilterOptionsViewModel turnOptions;
		private StreetFilterOptionsViewModel riverOptions;
		private ActionInFilterViewModel selectedAction;
		private ActionRowViewModel selectedActionRow;
		private StreetFilterOptionsViewModel selectedStreet;
		#endregion

		#region Constructors
		/// <summary>
		/// The tab hears the selection, addition and removal of rows and actions from the event
		/// aggregator; those of other tabs are told apart by Contains.
		/// </summary>
		public FilterActionTabViewModel(Filter model, UndoRedoManager undoRedoManager) : base(model, false)
		{
			UndoRedoManager = undoRedoManager;
			Workflow.EventAggregator.GetEvent<ActionRowSelected>().Subscribe(OnActionRowSelected);
			Workflow.EventAggregator.GetEvent<ActionRowUnselected>().Subscribe(OnActionRowUnselected);
			Workflow.EventAggregator.GetEvent<ActionRowAdded>().Subscribe(OnActionRowAdded);
			Workflow.EventAggregator.GetEvent<ActionInFilterSelected>().Subscribe(OnActionSelected);
			Workflow.EventAggregator.GetEvent<ActionInFilterUnselected>().Subscribe(OnActionUnselected);
			Workflow.EventAggregator.GetEvent<ActionAdded>().Subscribe(OnActionAdded);
			Workflow.EventAggregator.GetEvent<ActionRemoved>().Subscribe(OnActionRemoved);
			SetModel(model);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Undo/redo manager
		/// </summary>
		public UndoRedoManager UndoRedoManager { get { return undoRedoManager; } set { undoRedoManager = value; } }

		/// <summary>
		/// Selected action tab
		/// </summary>
		public event Action<FilterActionTabViewModel> Selected = (x) => { };

		public override void SetModel(Filter model)
		{
			// Suppresses UpdateFilterIsDefault while the four street view models are replaced; the
			// property setters fire change notifications, and the default check reads all four
			// streets, which are not all built yet.
			isInitializing = true;
			// A street missing from the saved filter gets fresh options, so every street property
			// is non-null after this call; GetModel, Contains and GetParentActionRow rely on that.
			PreflopOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.Preflop) ?? new StreetFilterOptions(), Streets.Preflop, UndoRedoManager);
			FlopOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.Flop) ?? new StreetFilterOptions(), Streets.Flop, UndoRedoManager);
			TurnOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.Turn) ?? new StreetFilterOptions(), Streets.Turn, UndoRedoManager);
			RiverOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.River) ?? new StreetFilterOptions(), Streets.River, UndoRedoManager);

			// Only StreetDetails changes are wired here; changes to action rows reach
			// UpdateFilterIsDefault through the OnAction... handlers instead.
			RiverOptions.StreetDetails.IsDefaultChanged += UpdateFilterIsDefault;
			FlopOptions.StreetDetails.IsDefaultChanged += UpdateFilterIsDefault;
			TurnOptions.StreetDetails.IsDefaultChanged += UpdateFilterIsDefault;
			PreflopOptions.StreetDetails.IsDefaultChanged += UpdateFilterIsDefault;

			IsStreetsOr = model.IsStreetsOR;
			isInitializing = false;
			// Runs once after the flag is cleared, so IsDefault reflects the loaded filter even
			// though no handler fired during setup.
			UpdateFilterIsDefault();
		}

		public override Filter GetModel(Filter model)
		{
			// Rebuilds the street list from scratch, so a street that went back to its defaults is
			// removed rather than kept from the earlier save.
			model.Streets.Clear();
			StreetFilterOptions preflop = PreflopOptions.GetModel();
			// A street still at its defaults is left out of the list; SetModel turns a missing
			// street back into default options, so leaving it out loses nothing.
			if (!preflop.IsDefault())
				model.Streets.Add(preflop);
			StreetFilterOptions flop = FlopOptions.GetModel();
			if (!flop.IsDefault())
				model.Streets.Add(flop);
			StreetFilterOptions turn = TurnOptions.GetModel();
			if (!turn.IsDefault())
				model.Streets.Add(turn);
			StreetFilterOptions river = RiverOptions.GetModel();
			if (!river.IsDefault())
				model.Streets.Add(river);
			model.IsStreetsOR = IsStreetsOr;
			return model;
		}

		/// <summary>
		/// Indicates if action tab selected
		/// </summary>
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				// Compared before assigning, so Selected fires only on a false-to-true change;
				// setting true again, or setting false, raises only the property change.
				bool isSelectedChanged = isSelected != value;
				isSelected = value;
				if (isSelectedChanged && value)
					Selected(this);
				RaisePropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// Indicates if street conditions are combined with OR
		/// </summary>
		public bool IsStreetsOr
		{
			get { return isStreetsOr; }
			set { isStreetsOr = value; RaisePropertyChanged("IsStreetsOr"); }
		}

		/// <summary>
		/// Indicates if action tab is not filled and can be ignored
		/// </summary>
		public bool IsDefault
		{
			get { return isDefault; }
			set { isDefault = value; RaisePropertyChanged("IsDefault"); }
		}

		/// <summary>
		/// Preflop filter options
		/// </summary>
		public StreetFilterOptionsViewModel PreflopOptions
		{
			get { return preflopOptions; }
			set { preflopOptions = value; RaisePropertyChanged("PreflopOptions"); }
		}

		/// <summary>
		/// Flop filter options
		/// </summary>
		public StreetFilterOptionsViewModel FlopOptions
		{
			get { return flopOptions; }
			set { flopOptions = value; RaisePropertyChanged("FlopOptions"); }
		}

		/// <summary>
		/// Turn filter options
		/// </summary>
		public StreetFilterOptionsViewModel TurnOptions
		{
			get { return turnOptions; }
			set { turnOptions = value; RaisePropertyChanged("TurnOptions"); }
		}

		/// <summary>
		/// River filter options
		/// </summary>
		public StreetFilterOptionsViewModel RiverOptions
		{
			get { return riverOptions; }
			set { riverOptions = value; RaisePropertyChanged("RiverOptions"); }
		}

		/// <summary>
		/// Currently selected action
		/// </summary>
		public ActionInFilterViewModel SelectedAction
		{
			get { return selectedAction; }
			set { selectedAction = value; RaisePropertyChanged("SelectedAction"); }
		}

		/// <summary>
		/// Currently selected action row
		/// </summary>
		public ActionRowViewModel SelectedActionRow
		{
			get { return selectedActionRow; }
			set
			{
				// Guard keeps SelectedStreet from being reassigned when the same row is set again.
				if (value == SelectedActionRow)
					return;
				selectedActionRow = value; RaisePropertyChanged("SelectedActionRow");
				// The row's parent is taken to be its street options; a null row clears
				// SelectedStreet. A parent of any other type makes this cast throw.
				SelectedStreet = (StreetFilterOptionsViewModel)value?.Parent;
			}
		}

		/// <summary>
		/// Contains currently selected street
		/// </summary>
		public StreetFilterOptionsViewModel SelectedStreet
		{
			get { return selectedStreet; }
			set { selectedStreet = value; RaisePropertyChanged("SelectedStreet"); }
		}
		#endregion

		#region ISelectionScope Members
		public void OnSelectionInitiated(SelectionInitiatedArgs args)
		{
			// The source may be an action, a row, or something else; a source of another type
			// leaves the selection unchanged.
			ActionInFilterViewModel action = args.Source as ActionInFilterViewModel;
			if (action == null)
			{
				if (args.Source is ActionRowViewModel)
					SelectActionRow(args.Source as ActionRowViewModel);
			}
			else
			{
				SelectAction(action);
				// Selecting an action also selects its row, so the selected row and street follow
				// the action. An action not found in this tab gives a null row and clears the row
				// selection.
				SelectActionRow(GetParentActionRow(action));
			}
		}
		#endregion

		#region Methods
		public void SelectAction(ActionInFilterViewModel action)
		{
			// If selecting the same action, return
			if (action == SelectedAction)
				return;

			// Unselect previous action
			if (SelectedAction != null)
				SelectedAction.IsSelected = false;

			// Update selection for the new action
			SelectedAction = action;
			// Skipped when the action already reports itself selected, so a selection that started
			// on the action itself is not set a second time.
			if (action != null && !action.IsSelected)
				action.IsSelected = true;
		}

		public void SelectActionRow(ActionRowViewModel actionRow)
		{
			// If selecting the same action row, return
			if (actionRow == SelectedActionRow)
				return;

			// Unselect previous action row
			if (SelectedActionRow != null)
				SelectedActionRow.IsSelected = false;

			// Select action row
			SelectedActionRow = actionRow;

			// Return, if action row is null or already selected
			if (actionRow == null || actionRow.IsSelected)
				return;
			actionRow.IsSelected = true;
		}

		/// <summary>
		/// Searches streets in order preflop, flop, turn, river and returns the first row holding
		/// the action, or null if none does.
		/// </summary>
		public ActionRowViewModel GetParentActionRow(ActionInFilterViewModel action)
		{
			// Get row that contains this action
			ActionRowViewModel row = PreflopOptions.ActionRows.FirstOrDefault((x) => x.Actions.Contains(action));
			if (row != null) return row;
			row = FlopOptions.ActionRows.FirstOrDefault((x) => x.Actions.Contains(action));
			if (row != null) return row;
			row = TurnOptions.ActionRows.FirstOrDefault((x) => x.Actions.Contains(action));
			if (row != null) return row;
			row = RiverOptions.ActionRows.FirstOrDefault((x) => x.Actions.Contains(action));
			return row;
		}

		/// <summary>
		/// Determines if specified action row belongs to this action tab
		/// </summary>
		/// <param name="actionRow">action row to check</param>
		/// <returns></returns>
		public bool Contains(ActionRowViewModel actionRow)
		{
			if (PreflopOptions.ActionRows.Contains(actionRow)) return true;
			if (FlopOptions.ActionRows.Contains(actionRow)) return true;
			if (TurnOptions.ActionRows.Contains(actionRow)) return true;
			return RiverOptions.ActionRows.Contains(actionRow);
		}

		/// <summary>
		/// Determines if specified action belongs to this action tab
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public bool Contains(ActionInFilterViewModel action)
		{
			if (PreflopOptions.ActionRows.Any((x) => x.Actions.Contains(action))) return true;
			if (FlopOptions.ActionRows.Any((x) => x.Actions.Contains(action))) return true;
			if (TurnOptions.ActionRows.Any((x) => x.Actions.Contains(action))) return true;
			return RiverOptions.ActionRows.Any((x) => x.Actions.Contains(action));
		}
		#endregion

		#region Events
		/// <summary>
		/// Update is action tab are default
		/// </summary>
		private void UpdateFilterIsDefault()
		{
			// Do not update while entries are being initialized
			if (isInitializing)
				return;

			// Check all options
			IsDefault = PreflopOptions.ActionRows.All((x) => x.Actions.Count == 0) && PreflopOptions.StreetDetails.IsDefault &&
				FlopOptions.ActionRows.All((x) => x.Actions.Count == 0) && FlopOptions.StreetDetails.IsDefault &&
				TurnOptions.ActionRows.All((x) => x.Actions.Count == 0) && TurnOptions.StreetDetails.IsDefault &&
				RiverOptions.ActionRows.All((x) => x.Actions.Count == 0) && RiverOptions.StreetDetails.IsDefault;
		}

		/// <summary>
		/// Handle row selection
		/// </summary>
		/// <param name="newRow"></param>
		private void OnActionRowSelected(ActionRowViewModel newRow)
		{
			// Rows from other tabs are ignored, so only the tab that owns the row changes its
			// selection.
			if (Contains(newRow))
				SelectActionRow(newRow);
		}

		/// <summary>
		/// Handle action selection
		/// </summary>
		/// <param name="actionViewModel"></param>
		private void OnActionSelected(ActionInFilterViewModel actionViewModel)
		{
			if (Contains(actionViewModel))
				SelectAction(actionViewModel);
		}

		/// <summary>
		/// Handle action unselection
		/// </summary>
		/// <param name="actionViewModel"></param>
		private void OnActionUnselected(ActionInFilterViewModel actionViewModel)
		{
			// Cleared only if the action being unselected is the current one, so a late unselect
			// of an older action leaves the newer selection alone.
			if (SelectedAction == actionViewModel)
				SelectAction(null);
		}

		/// <summary>
		/// Handle row unselection
		/// </summary>
		/// <param name="actionRowViewModel"></param>
		private void OnActionRowUnselected(ActionRowViewModel actionRowViewModel)
		{
			if (SelectedActionRow == actionRowViewModel)
				SelectActionRow(null);
		}

		/// <summary>
		/// Handle row addition
		/// </summary>
		/// <param name="actionRow"></param>
		private void OnActionRowAdded(ActionRowViewModel actionRow)
		{
			UpdateFilterIsDefault();
		}

		/// <summary>
		/// Handle action addition
		/// </summary>
		/// <param name="actionViewModel"></param>
		private void OnActionAdded(ActionInFilterViewModel actionViewModel)
		{
			UpdateFilterIsDefault();
		}

		/// <summary>
		/// Handle action removal
		/// </summary>
		/// <param name="actionViewModel"></param>
		private void OnActionRemoved(ActionInFilterViewModel actionViewModel)
		{
			UpdateFilterIsDefault();
		}
		#endregion
	}
}
