/*
 * Edits a popup's tabbed stat pages: it turns a Popup model into page view models, tracks which
 * page is selected, and writes pages, background, tab size and tab placement back through
 * GetModel. Adding, inserting and removing tabs all go through InsertStatPage and RemoveStatPage,
 * which push the inverse action onto TabsUndoRedoManager so tab changes can be undone. Pages
 * report selection through their Selected and Unselected events, which feed SelectedStatPage. The
 * IsTabsBottom and IsTabsVertical flags are kept mutually exclusive, and together they decide
 * TabsPlacement.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.PopupHudEditor
{
	public partial class PopupViewModel : ViewModelBase<Popup>, IParent, IMultipleFiltersContainer, IMassCloneable

	{
		#region Fields
		/// <summary>
		/// While true, SetModel is loading state, and SelectedStatPage skips the collection call
		/// that follows a user-driven selection change.
		/// </summary>
		private bool _changeBackgroundFromModel = false;
		private bool _isRootPopup = false;

		public UndoRedoManager TabsUndoRedoManager = new UndoRedoManager();

		private ObservableCollection<StatPageViewModel> _statPages;
		private StatPageViewModel _selectedStatPage;
		private PopupTabsPlacement _tabsPlacement;
		private bool _isSmallerTabs;
		private string _background;
		private ColorPickerViewModel _colorPicker;
		private bool _isTabsVertical;
		private bool _isTabsBottom;
		private readonly UndoRedoManager _pagesUndoRedoManager;
		
		#endregion

		/// <summary>
		/// Passes the parent page's undo manager when the parent is a StatPageViewModel, and null
		/// otherwise.
		/// </summary>
		public PopupViewModel(Popup model, object parent)
			: this(model, (parent as StatPageViewModel)?.UndoRedoManager, parent)
		{
		}

		/// <summary>
		/// Tabs placed on a page give their pages that page's undo history, so an item moved
		/// between them undoes in one step; without one (the editor's popup) each page keeps its own.
		/// </summary>
		public PopupViewModel(Popup model, UndoRedoManager pagesUndoRedoManager, object parent = null)
			: base(model, false, parent)
		{
			_pagesUndoRedoManager = pagesUndoRedoManager;
			// The picker's colour changes flow into Background, which GetModel then writes to the
			// model.
			BackgroundColorPicker = new ColorPickerViewModel(model.Background);
			BackgroundColorPicker.SelectedColorChanged += color => Background = color;
			InitializeCommands();
			SetModel(model);
			// Subscribes only after SetModel, because SetModel is what builds the StatPages
			// collection.
			foreach (StatPageViewModel statPage in StatPages)
			{
				statPage.Selected += StatPageSelected;
				statPage.Unselected += StatPageUnselected;
			}
		}

		#region Properties
		public bool IsRootPopup
		{
			get { return _isRootPopup; }
			set { _isRootPopup = value; }
		}

		public override void SetModel(Popup model)
		{
			_changeBackgroundFromModel = true;

			// Every page gets the shared undo manager if there is one, or otherwise its own fresh
			// manager from PageUndoRedoManager.
			StatPages = model.StatPages.ToObservableCollection<Model.StatPage, StatPageViewModel>(m => new StatPageViewModel(m, PageUndoRedoManager(), this));
			SelectedStatPage = StatPages.FirstOrDefault();

			Background = model.Background;
			BackgroundColorPicker.SelectedColor = model.Background;

			IsSmallerTabs = model.IsSmallerTabsSize;

			// TabsPlacement is not copied directly; the two flag setters derive it. A TopLeft
			// model leaves both flags false, so the last setter assigns TopLeft.
			IsTabsBottom  = model.TabsPlacement == PopupTabsPlacement.BottomLeft;
			IsTabsVertical = model.TabsPlacement == PopupTabsPlacement.LeftTop;

			_changeBackgroundFromModel = false;
		}
		public override Popup GetModel(Popup model)
		{
			model.StatPages = StatPages.Select(x => x.GetModel()).ToList();

			model.Background = Background;
			model.IsSmallerTabsSize = IsSmallerTabs;

			model.TabsPlacement = TabsPlacement;

			return model;
		}

		public ObservableCollection<StatPageViewModel> StatPages
		{
			get { return _statPages; }
			set
			{
				_statPages = value;
				RaisePropertyChanged("StatPages");
			}
		}		
		public StatPageViewModel FirstStatPage => StatPages.FirstOrDefault();	
		public StatPageViewModel SelectedStatPage
		{
			get { return _selectedStatPage; }
			set
			{
				// Compared before the field is overwritten. A re-entrant set from the page's
				// Selected event sees the same value and does not run the collection a second
				// time.
				bool selectChangedInitially = value != _selectedStatPage && !_changeBackgroundFromModel;

				// The field is assigned before value.IsSelected, so any handler triggered by that
				// assignment already sees the new selection.
				_selectedStatPage = value;
				if (value != null)
				{
					if (!value.IsSelected)
					{
						value.IsSelected = true;
					}
				}
				RaisePropertyChanged("SelectedStatPage");

				if (selectChangedInitially)
				{
					GCHelper.CollectAndLog();
				}
			}
		}
		public PopupTabsPlacement TabsPlacement
		{
			get { return _tabsPlacement; }
			set
			{
				_tabsPlacement = value;
				RaisePropertyChanged("TabsPlacement");
			}
		}
		public bool IsSmallerTabs
		{
			get { return _isSmallerTabs; }
			set
			{
				_isSmallerTabs = value;
				RaisePropertyChanged("IsSmallerTabs");
			}
		}
		public string Background
		{
			get { return _background; }
			set
			{
				_background = value;
				RaisePropertyChanged("Background");
			}
		}
		public ColorPickerViewModel BackgroundColorPicker
		{
			get { return _colorPicker; }
			set
			{
				_colorPicker = value;
				RaisePropertyChanged("BackgroundColorPicker");
			}
		}
		public bool IsTabsVertical
		{
			get { return _isTabsVertical; }
			set
			{
				_isTabsVertical = value;
				// Field first: when IsTabsBottom = false runs nested below, it reads
				// IsTabsVertical as true and so does not reset placement to TopLeft. Example:
				// setting true while Bottom was on gives Bottom false, then LeftTop.
				if (value)
				{
					IsTabsBottom = false;
					TabsPlacement = PopupTabsPlacement.LeftTop;
				}
				else if (!IsTabsBottom)
				{
					TabsPlacement = PopupTabsPlacement.TopLeft;
				}

				RaisePropertyChanged("IsTabsVertical");
			}
		}
		public bool IsTabsBottom
		{
			get { return _isTabsBottom; }
			set
			{
				_isTabsBottom = value;
				if (value)
				{
					IsTabsVertical = false;
					TabsPlacement = PopupTabsPlacement.BottomLeft;
				}
				else if (!IsTabsVertical)
				{
					TabsPlacement = PopupTabsPlacement.TopLeft;
				}

				RaisePropertyChanged("IsTabsBottom");
			}
		}
		public ICommand AddNewTabCommand { get; set; }
		public RelayCommand<StatPageViewModel> RemoveTabCommand { get; set; }
		public RelayCommand<StatPageViewModel> PasteCommand { get; set; }
		/// <summary>
		/// This property builds a new command on each get. The command can run only for a page with
		/// at least one filter id.
		/// </summary>
		public RelayCommand<StatPageViewModel> MassClonePageCommand => new RelayCommand<StatPageViewModel>(page => MassClone(page), viewModel => viewModel != null && viewModel.GetFilterIds().Any());

		public ICommand TabsUndoCommand => new RelayCommand(TabsUndoRedoManager.Undo, () => TabsUndoRedoManager.HasUndoOperations);
		public ICommand TabsRedoCommand => new RelayCommand(TabsUndoRedoManager.Redo, () => TabsUndoRedoManager.HasRedoOperations);
		public RelayCommand<PopupTabsPlacement> SwitchTabsPlacementCommand => new RelayCommand<PopupTabsPlacement>(SwitchTabsPlacementExecute, placement => TabsPlacement != placement);
		#endregion

		#region Commands
		#region Initialization
		private void InitializeCommands()
		{
			AddNewTabCommand = new RelayCommand(AddNewTabExecute);
			RemoveTabCommand = new RelayCommand<StatPageViewModel>(RemoveTabExecute);
			PasteCommand = new RelayCommand<StatPageViewModel>(PasteExecute, CanPasteExecute);
		}
		#endregion
		/// <summary>
		/// Sets the placement directly, then aligns the flags. Their setters re-derive the same
		/// placement, so all three stay consistent.
		/// </summary>
		public void SwitchTabsPlacementExecute(PopupTabsPlacement placement)
		{
			TabsPlacement = placement;
			IsTabsBottom = placement == PopupTabsPlacement.BottomLeft;
			IsTabsVertical = placement == PopupTabsPlacement.LeftTop;
		}
		private bool CanPasteExecute(StatPageViewModel item)
		{
			return Common.Buffer.GetData<StatPageViewModel>() != null;
		}
		private void PasteExecute(StatPageViewModel item)
		{
			// The buffered page's model is cloned, so the pasted tab does not share its model with
			// the copied one.
			StatPageViewModel statPageItemViewModel = new StatPageViewModel(Common.Buffer.GetData<StatPageViewModel>().GetModel().Clone(), PageUndoRedoManager(), this); 

			// Pastes before the given tab. With no tab, or one not in this popup (IndexOf gives
			// -1), it appends.
			int index = item != null ? StatPages.IndexOf(item) : StatPages.Count;
			if (index < 0)
			{
				index = StatPages.Count;
			}

			InsertStatPage(index, statPageItemViewModel);
		}
		private void AddNewTabExecute()
		{
			using (new UndoTransaction(TabsUndoRedoManager, "AddNewTab"))
			{
				StatPageViewModel statPageViewModel = new StatPageViewModel(new StatPage
				{
					Name = "New tab"
				}, PageUndoRedoManager(), this);

				AddStatPage(statPageViewModel);
				statPageViewModel.IsSelected = true;
			}
		}
		private void RemoveTabExecute(StatPageViewModel statPage)
		{
			using (new UndoTransaction(TabsUndoRedoManager, "RemoveTab"))
			{
				int removedTabIndex = StatPages.IndexOf(statPage);
				if (removedTabIndex < 0)
				{
					return;
				}

				RemoveStatPage(statPage);

				// Selects the tab that moved into the removed slot, or otherwise the one before
				// it. Example: removing index 2 of three leaves Count 2, so index 1 is selected.
				// Removing the only tab selects nothing.
				if (StatPages.Count > removedTabIndex)
				{
					StatPages[removedTabIndex].IsSelected = true;
				}
				else if (removedTabIndex > 0)
				{
					StatPages[removedTabIndex - 1].IsSelected = true;
				}
			}
		}
		private void MassClone(StatPageViewModel statPage)
		{			
			// Offers each filter id once, excluding zero, because GetFilterIds may repeat ids
			// across items. A null result means the dialog was cancelled.
			MassCloneDialogResult dialogResult = Workflow.Get<IMassCloneDialogService>().ShowDialog(
				statPage.GetFilterIds().Distinct().NotEqual(0).ToList());

			if (dialogResult == null)
			{
				return;
			}

			MassCloneHelper massCloneHelper = new MassCloneHelper();

			StatPageViewModel newStatPage = new StatPageViewModel(new Model.StatPage
			{
				Title = statPage.Title
			}, PageUndoRedoManager(), this);

			// Set before AddStatPage, so InsertStatPage sees IsSelected and makes the clone
			// SelectedStatPage.
			newStatPage.IsSelected = true;

			// One helper is used for all items, so they are cloned against the same dialog result
			// and helper state.
			statPage.StatPageItems.Select(x => x.MassClone(dialogResult, newStatPage, massCloneHelper))
				.Cast<StatPageItemViewModel>().ForEach(x => newStatPage.AddItem(x, true));

			AddStatPage(newStatPage);
		}

		private UndoRedoManager PageUndoRedoManager()
		{
			// Without a shared manager, each call returns a new instance, so every page keeps a
			// separate history.
			return _pagesUndoRedoManager ?? new UndoRedoManager();
		}

		public void AddStatPage(StatPageViewModel statPage)
		{
			InsertStatPage(StatPages.Count, statPage);
		}
		public void InsertStatPage(int index, StatPageViewModel statPage)
		{
			// The inverse action is pushed before the insert, so undo removes exactly this page
			// instance.
			TabsUndoRedoManager.Push(x => x.RemoveStatPage(statPage), this);
			StatPages.Insert(index, statPage);

			statPage.Selected += StatPageSelected;
			statPage.Unselected += StatPageUnselected;

			if (statPage.IsSelected)
			{
				SelectedStatPage = statPage;
			}
			// Parent is reassigned because a page may come from elsewhere, such as a paste clone
			// or a mass clone.
			statPage.Parent = this;
		}
		public void RemoveStatPage(StatPageViewModel statPage)
		{
			// The index is captured before removal, so undo reinserts the page at its old
			// position.
			int index = StatPages.IndexOf(statPage);

			TabsUndoRedoManager.Push(x => x.InsertStatPage(index, statPage), this);

			StatPages.Remove(statPage);
			statPage.Selected -= StatPageSelected;
			statPage.Unselected -= StatPageUnselected;
		}
		/// <summary>
		/// The frame is two units on each side, except the side holding the tabs. Top tabs get 35,
		/// or 20 when smaller; left tabs get 50 on the left; any other placement gets 50 at the
		/// bottom.
		/// </summary>
		public Thickness GetNonWorkingAreaThickness()
		{
			if (TabsPlacement == PopupTabsPlacement.TopLeft)
			{
				if (!IsSmallerTabs)
					return new Thickness(2, 35, 2, 2);

				return new Thickness(2, 20, 2, 2);
			}
			else if (TabsPlacement == PopupTabsPlacement.LeftTop)
			{
				return new Thickness(50, 2, 2, 2);
			}

			return new Thickness(2, 2, 2, 50);
		}
		#endregion

		#region Eventhandlers
		private void StatPageUnselected(StatPageViewModel statPage)
		{
			// Any page's Unselected clears the selection, even if that page was not the current
			// one.
			SelectedStatPage = null;
		}
		private void StatPageSelected(StatPageViewModel statPage)
		{
			SelectedStatPage = statPage;
		}
		#endregion

		#region IParent
		public IEnumerable<object> GetChildren()
		{
			return StatPages;
		}
		#endregion

		#region IMultipleFiltersContainer
		public IEnumerable<int> GetFilterIds()
		{
			// The result is flattened across pages without removing duplicates.
			return StatPages.SelectMany(x => x.GetFilterIds());
		}

		public IEnumerable<IFilterContainer> GetAllFilterContainers()
		{
			return StatPages.SelectMany(x => x.GetAllFilterContainers());
		}
		#endregion

		#region IMassCloneable

		public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
		{
			// If the parent is a StatPageViewModel, the clone's pages share that parent's undo
			// manager.
			PopupViewModel newPopup = new PopupViewModel(new Popup(), parent);

			StatPages.ForEach(x => newPopup.AddStatPage((StatPageViewModel)x.MassClone(dialogResult, newPopup, massCloneHelper)));

			return newPopup;
		}

		#endregion
	}
}
