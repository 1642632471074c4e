/*
 * Keeps a poker report's filter state: the applied filter, whether it came from a saved file or
 * was built by hand, the editor for it, and one removable cell for each setting that differs from
 * a default filter. Every change goes through SetReportFilter. It compares the new filter with a
 * private baseline copy, rebuilds the cells, refreshes the editor and sends the observer a state
 * snapshot. The recent-files dialog and the file dialog raise events that load, rename or switch
 * files. Three flags mark a reset, an apply or a cell removal in progress, so that closing the
 * popup or pushing a model does not run the same work a second time.
 */
namespace ZenreVex.DataView
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows.Input;
	using global::Common;
	using ZenreVex.Poker;
	using Microsoft.Practices.Prism;
	using Reports;

	public class ReportFilterStateViewModel : ObservableObject, IActiveReportFilterProvider
	{
		/// <summary>
		/// Notified through OnReportFiltersStateChanged after each filter change that
		/// SetReportFilter accepts.
		/// </summary>
		private readonly IReportFiltersStateChangedObserver observer;

		/// <summary>
		/// Created on first use by GetStateInfo and refilled on every call, so the observer gets
		/// the same object each time.
		/// </summary>
		private ReportFiltersStateInfo stateInfo;

		/// <summary>
		/// Set while a reset closes the popup, so OnPopupShown does not apply the editor's contents
		/// over the reset.
		/// </summary>
		private bool isResetting;

		/// <summary>
		/// Set while applying, so closing the popup does not re-enter OnApplyFilter, and
		/// SetReportFilter does not push the model back into the editor that produced it.
		/// </summary>
		private bool isApplying;

		/// <summary>
		/// Set while a cell is removed, so SetReportFilter keeps the cell list that
		/// RemoveFilterCell already trimmed.
		/// </summary>
		private bool isRemovingCell;

		/// <summary>
		/// Baseline for HasFilterChanged. It is stored as a separate object made by CloneByProto,
		/// not the ActiveFilter instance itself.
		/// </summary>
		private ReportFilter activeFilter;
		/// <summary>
		/// Also true when no filter is applied at all, because only the file selection is checked.
		/// </summary>
		public bool IsCustomFilterSelected => ActiveFileFilter == null;
		/// <summary>
		/// The object that was last passed to SetReportFilter, not the baseline copy.
		/// </summary>
		public ReportFilter ActiveFilter { get; private set; }


		private ReportFilterFileInfo currentFilter;
		public ReportFilterFileInfo ActiveFileFilter
		{
			get => currentFilter;
			set
			{
				// Assigning the current value returns here, so LastFiltersDialog hears of no
				// switch that did not happen.
				if (currentFilter == value)
				{
					return;
				}

			    currentFilter = value;
				RaisePropertyChanged(nameof(ActiveFileFilter));

				OnFilterSwitched(value);
			}
		}

		public string ActiveFilterFilePath => ActiveFileFilter?.FileName;


		private ReportFilterViewModel reportFilter;
		public ReportFilterViewModel ReportFilter
		{
			get => reportFilter;
			set
			{
				reportFilter = value;
				RaisePropertyChanged(nameof(ReportFilter));
			}
		}

		private ObservableCollection<ReportFilterCellViewModel> filterCells;

		public ObservableCollection<ReportFilterCellViewModel> FilterCells
		{
			get => filterCells;
			set
			{
				filterCells = value;
				RaisePropertyChanged(nameof(FilterCells));
			}
		}

		private ReportFilterFileDialogViewModel fileDialog;
		public ReportFilterFileDialogViewModel FileDialog
		{
			get => fileDialog;
			set
			{
				fileDialog = value;
				RaisePropertyChanged(nameof(FileDialog));
			}
		}

		private ReportLastFiltersDialogViewModel lastFiltersDialog;
		public ReportLastFiltersDialogViewModel LastFiltersDialog
		{
			get => lastFiltersDialog;
			set
			{
				lastFiltersDialog = value;
				RaisePropertyChanged(nameof(LastFiltersDialog));
			}
		}

		private bool isPopupOpened;
	    /// <summary>
	    /// The change notification is raised on every set, but OnPopupShown runs only when the
	    /// value really flips; closing the popup goes through it.
	    /// </summary>
	    public bool IsPopupOpened
	    {
	        get => isPopupOpened;
	        set
	        {
	            // Read before the assignment, because afterwards the old value is gone.
	            var shouldUpdate = isPopupOpened != value;

                isPopupOpened = value;
				RaisePropertyChanged(nameof(IsPopupOpened));

	            if (shouldUpdate)
	            {
	                OnPopupShown(!value, value);
	            }
	        }
	    }

		/// <summary>
		/// Each read builds a new command instance; both commands take no parameter.
		/// </summary>
		public ICommand ApplyFilterCommand => new RelayCommand(OnApplyFilter);
		public ICommand ResetFilterCommand => new RelayCommand(OnResetFilter);

		/// <summary>
		/// Bound per cell; its argument is the cell whose setting is to be cleared.
		/// </summary>
		public RelayCommand<ReportFilterCellViewModel> RemoveFilterCellCommand { get; set; }

		/// <summary>
		/// The state saved for the report comes back. With a file active last, the recent files are
		/// read and the first of them, that file, is applied again (OnLastFiltersLoaded); otherwise
		/// the recent list is filled and the custom filter restored without telling the observer,
		/// as the report reads it on its first update.
		/// </summary>
		public ReportFilterStateViewModel(IReportFiltersStateChangedObserver observer, ReportFiltersStateInfo savedState)
		{
			this.observer = observer;
			FilterCells = new ObservableCollection<ReportFilterCellViewModel>();
			RemoveFilterCellCommand = new RelayCommand<ReportFilterCellViewModel>(RemoveFilterCell);
			LastFiltersDialog = new ReportLastFiltersDialogViewModel();
			// Subscribed before any loading starts, so the result of LoadAsync below reaches
			// OnLastFiltersLoaded.
			LastFiltersDialog.LastFiltersLoaded += OnLastFiltersLoaded;
			LastFiltersDialog.ActiveFilterChanged += OnActiveFilterChanged;
			FileDialog = new ReportFilterFileDialogViewModel(this);
			FileDialog.FilterSavedAs += OnFilterSavedAs;
			FileDialog.FilterFileChanged += HandleFilterFileChanged;
			// Gives the editor an empty ReportFilter, so ReportFilter is non-null from here on;
			// RemoveFilterCell and GetFilterCells read it without a check.
			SetFilterViewModel(null);

			if (savedState == null)
			{
				return;
			}

			if (savedState.ActiveFilterFile != null)
			{
				// The task is discarded; the loaded list arrives later through the
				// LastFiltersLoaded event.
				_ = LastFiltersDialog.LoadAsync(savedState.LastFiltersFiles);
				return;
			}

			LastFiltersDialog.HandleFiltersLoaded(ReportFilterFileInfo.Load(savedState.LastFiltersFiles));
			if (savedState.CustomFilter != null)
			{
				// Fields are set directly instead of through SetReportFilter; the clone in
				// activeFilter becomes the baseline for the next comparison.
				ActiveFilter = savedState.CustomFilter;
				activeFilter = ActiveFilter.CloneByProto();
				SetFilterCells(ActiveFilter);
				SetFilterViewModel(ActiveFilter);
			}
		}

		/// <summary>
		/// isResetting must be set before the popup closes, or the close would apply the edited
		/// filter first. Passing null makes the empty filter active, unless the baseline already
		/// hits all hands.
		/// </summary>
		private void OnResetFilter()
		{
			isResetting = true;
			IsPopupOpened = false;
			SetCustomFilter();
			isResetting = false;
		}

		/// <summary>
		/// If the editor's model equals the baseline, only the popup closes and any file selection
		/// stays. If it differs, it becomes a custom filter and the file selection is dropped.
		/// </summary>
		private void OnApplyFilter()
		{
			isApplying = true;
			IsPopupOpened = false;

			var customFilter = ReportFilter?.GetModel();

			if (HasFilterChanged(customFilter))
			{
				SetCustomFilter(customFilter);
			}

			isApplying = false;
		}


		/// <summary>
		/// The cell's clear action runs on a fresh model taken from the editor. For example, the
		/// Zoom cell sets IsZoom to false, and whatever else the editor holds is applied with it.
		/// Setting ActiveFileFilter to null skips its switch notice when it is already null, so the
		/// dialog is told explicitly.
		/// </summary>
		private void RemoveFilterCell(ReportFilterCellViewModel cellVm)
		{
			isRemovingCell = true;

			FilterCells.Remove(cellVm);

			var newFilter = ReportFilter.GetModel(); // create a new version of the filter
			cellVm.ClearValueAction(newFilter); // clear the selected value
			ActiveFileFilter = null;

			LastFiltersDialog.HandleActiveFilterSwitched(null);

		    SetCustomFilter(newFilter);
			isRemovingCell = false;
		}

		/// <summary>
		/// Only a close matters. A close that does not come from apply or reset commits the
		/// editor's contents, so dismissing the popup applies the edits.
		/// </summary>
		private void OnPopupShown(bool closed, bool shown)
		{
			if (shown)
			{
				return;
			}

			if (isApplying || isResetting)
			{
				return;
			}

			OnApplyFilter();
		}

		/// <summary>
		/// Forwards the current file selection, which is null for a custom filter, to the
		/// recent-files dialog.
		/// </summary>
		private void OnFilterSwitched(ReportFilterFileInfo filter)
		{
			LastFiltersDialog.HandleActiveFilterSwitched(ActiveFileFilter);
		}

		/// <summary>
		/// An empty or null list leaves the state as it is. Otherwise the list fills the dialog and
		/// its first entry is loaded as the active filter.
		/// </summary>
		private void OnLastFiltersLoaded(List<ReportFilterFileInfo> filters)
		{
			if (filters == null || filters.Count == 0)
			{
				return;
			}

            LastFiltersDialog.HandleFiltersLoaded(filters);
			LoadFilter(filters[0], true);
		}

		/// <summary>
		/// A path change is reported only when an earlier path exists, so a first save counts as no
		/// rename. Saving a custom filter tells the dialog of the switch before the file becomes
		/// active. No filter is reapplied here, so the observer is not notified.
		/// </summary>
		private void OnFilterSavedAs(ReportFilterSavedAsEventArgs args)
		{
			if (args.NewPath != args.PreviousPath && args.PreviousPath != null)
			{
				LastFiltersDialog.HandleFilterFileNameChanged(args.ReportFilterFileInfo, args.PreviousPath);
			}

			if (ActiveFileFilter == null)
			{
				LastFiltersDialog.HandleActiveFilterSwitched(args.ReportFilterFileInfo);
			}

			ActiveFileFilter = args.ReportFilterFileInfo;
		}

		/// <summary>
		/// Raised when a file is picked in the recent-files dialog; its filter is loaded and
		/// applied.
		/// </summary>
		private void OnActiveFilterChanged(ReportFilterFileInfo filter)
		{
			LoadFilter(filter);
		}

		/// <summary>
		/// ActiveFileFilter is non-null here because HandleFilterFileChanged checks it. The file is
		/// reloaded only if its filter differs from the baseline.
		/// </summary>
		private void OnFilterFileNameEdited()
		{
			if (HasFilterChanged(this.ActiveFileFilter.Filter))
			{
				LoadFilter(this.ActiveFileFilter);
			}
		}

		/// <summary>
		/// Null counts as the empty filter in SetReportFilter and HasFilterChanged.
		/// </summary>
		private void SetCustomFilter()
		{
			ActiveFileFilter = null;
			SetReportFilter(null);
		}

		private void SetCustomFilter(ReportFilter filter)
		{
			ActiveFileFilter = null;
			SetReportFilter(filter);
		}

		/// <summary>
		/// The file is selected first, so the snapshot sent from SetReportFilter carries its path.
		/// A CloneByProto of the file's filter is applied instead of the file's own object, and a
		/// null file clears the filter.
		/// </summary>
		private void LoadFilter(ReportFilterFileInfo filter, bool refreshFilter = true)
		{
			 ActiveFileFilter = filter;
             SetReportFilter(filter?.Filter.CloneByProto());
        }

        /// <summary>
        /// When nothing changed, it returns before any update, so selecting a file whose filter
        /// equals the current one changes ActiveFileFilter but not ActiveFilter, and the observer
        /// is not notified. Otherwise the cells are rebuilt, then the baseline and ActiveFilter are
        /// updated, then the editor, and the observer comes last.
        /// </summary>
        private void SetReportFilter(ReportFilter filter)
        {
			if (filter == null && activeFilter == null)
			{
				return;
			}

			if (!HasFilterChanged(filter))
			{
				return;
			}

			if (!isRemovingCell)
			{
				SetFilterCells(filter);
			}

			activeFilter = filter != null ? filter.CloneByProto() : null;
            ActiveFilter = filter;

			if (!isApplying)
			{
				SetFilterViewModel(filter);
			}

            observer.OnReportFiltersStateChanged(GetStateInfo(), true);
        }

		/// <summary>
		/// Null stands for the filter that hits all hands. With no baseline, a fresh ReportFilter
		/// that hits all hands counts as unchanged and null counts as unchanged. With a baseline,
		/// null counts as a change unless the baseline hits all hands; otherwise Equals decides.
		/// </summary>
		private bool HasFilterChanged(ReportFilter newFilter)
		{
			if (activeFilter == null)
			{
				return newFilter != null && !newFilter.HitsAllHands();
			}

			if (newFilter == null)
			{
				return !activeFilter.HitsAllHands();
			}

			return !newFilter.Equals(activeFilter);
		}

		/// <summary>
		/// Null becomes a new ReportFilter, so the editor always has a model. The existing editor
		/// is reused and is created only on the first call, from the constructor.
		/// </summary>
		private void SetFilterViewModel(ReportFilter filter)
		{
			if (filter == null)
			{
				filter = new ReportFilter();
			}

			if (ReportFilter != null)
			{
				ReportFilter.Model = filter;
				ReportFilter.SetModel(filter);
			}
			else
			{
				this.ReportFilter = new ReportFilterViewModel(filter, true);
			}
        }

	    /// <summary>
	    /// The list is cleared first, so a null filter leaves no cells.
	    /// </summary>
	    private void SetFilterCells(ReportFilter filter)
	    {
			FilterCells.Clear();

			if (filter == null)
			{
				return;
			}

		    FilterCells.AddRange(GetFilterCells(filter));
	    }

		/// <summary>
		/// The custom filter is saved only when no file is active and it narrows the hands; a file
		/// is saved by path. Recent files keep the dialog's order, and the constructor loads the
		/// first of them again.
		/// </summary>
		private ReportFiltersStateInfo GetStateInfo()
		{
			if (stateInfo == null)
			{
				stateInfo = new ReportFiltersStateInfo();
			}

			stateInfo.LastFiltersFiles = LastFiltersDialog.LastFilters.Select(x => x.Model.FileName).ToList();
		    stateInfo.CustomFilter = ActiveFileFilter == null && ActiveFilter != null && !ActiveFilter.HitsAllHands() ? ActiveFilter : null;
			stateInfo.ActiveFilterFile = ActiveFilterFilePath;


			return stateInfo;
		}

		/// <summary>
		/// Each setting is compared with a fresh ReportFilter. Ranges yield a cell when Overlaps
		/// with the default returns false, flags when true, nullable values when set. Each cell's
		/// action resets that one setting on a given filter. Cells come in this order: hand
		/// settings, action cells, tournament settings.
		/// </summary>
		private IEnumerable<ReportFilterCellViewModel> GetFilterCells(ReportFilter filter)
		{
			var hand = filter.ReportHandDataFilter;
			var trny = filter.TournamentInfoFilter;
			var def = new ReportFilter();
			var defHandFilter = def.ReportHandDataFilter;
			var defTrnyFilter = def.TournamentInfoFilter;

			if (hand.Room != defHandFilter.Room)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Room}: {hand.Room.Value.FullName()}", f => f.ReportHandDataFilter.Room = defHandFilter.Room);
			}

			if (!hand.FishCount.Overlaps(defHandFilter.FishCount))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.FishCount}: {hand.FishCount.ToStringRounded()}", f => f.ReportHandDataFilter.FishCount = defHandFilter.FishCount);
			}

			if (!hand.BbAmount.Overlaps(defHandFilter.BbAmount))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.BigBlindSize}: {hand.BbAmount.ToStringRounded()}", f => f.ReportHandDataFilter.BbAmount = defHandFilter.BbAmount);
			}

			if (!hand.PlayersInHand.Overlaps(defHandFilter.PlayersInHand))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.PlayersInHand}: {hand.PlayersInHand.ToStringRounded()}", f => f.ReportHandDataFilter.PlayersInHand = defHandFilter.PlayersInHand);
			}

			if (!hand.TableSize.Overlaps(defHandFilter.TableSize))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.TableSize}: {hand.TableSize.ToStringRounded()}", f => f.ReportHandDataFilter.TableSize = defHandFilter.TableSize);
			}

			if (!hand.InitialStacksize.Overlaps(defHandFilter.InitialStacksize))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.PopupHudEditor.InitialStacksize}: {hand.InitialStacksize.ToStringRounded()}", f => f.ReportHandDataFilter.InitialStacksize = defHandFilter.InitialStacksize);
			}

			if (hand.DistanceToFish != null)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.DistanceToFish}: {hand.DistanceToFish}", f => f.ReportHandDataFilter.DistanceToFish = null);
			}

			if (!hand.MaxFishVpip.Overlaps(defHandFilter.MaxFishVpip))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.FishVpip}: {hand.MaxFishVpip.ToStringRounded()}", f => f.ReportHandDataFilter.MaxFishVpip = defHandFilter.MaxFishVpip);
			}

			if (!hand.CurrentSessionLengthMinutes.Overlaps(defHandFilter.CurrentSessionLengthMinutes))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.CurrentSessionLengthMinutes}: {hand.CurrentSessionLengthMinutes.ToStringRounded()}", f => f.ReportHandDataFilter.CurrentSessionLengthMinutes = defHandFilter.CurrentSessionLengthMinutes);
			}

			// A cell appears when either hour is non-zero. Hours 22 and 7 read "22:00-07:00", and
			// the reset sets both to 0.
			if (hand.DatePlayedHourLeft != 0 || hand.DatePlayedHourRight != 0)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.DateTimeHourPlayed}: {hand.DatePlayedHourLeft.ToString("00")}:00-{hand.DatePlayedHourRight.ToString("00")}:00", f => f.ReportHandDataFilter.DatePlayedHourLeft = f.ReportHandDataFilter.DatePlayedHourRight = 0);
			}


			if (hand.IsZoom)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsZoom, f => f.ReportHandDataFilter.IsZoom = false);
			}

			if (hand.IsCap)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsCap, f => f.ReportHandDataFilter.IsCap = false);
			}

			if (hand.IsRegularTable)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.RegularTable, f => f.ReportHandDataFilter.IsRegularTable = false);
			}

			if (hand.IsLimit)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsLimit, f => f.ReportHandDataFilter.IsLimit = false);
			}

			if (hand.IsPotLimit)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsPotLimit, f => f.ReportHandDataFilter.IsPotLimit = false);
			}

			if (hand.IsNoLimit)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsNoLimit, f => f.ReportHandDataFilter.IsNoLimit = false);
			}

			if (hand.IsHoldem)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsHoldem, f => f.ReportHandDataFilter.IsHoldem = false);
			}

			if (hand.IsOmaha)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsOmaha, f => f.ReportHandDataFilter.IsOmaha = false);
			}

			// Rebuys are checked on the filter itself through IsRebuysRangeDefault, not on the
			// hand data.
			if (!filter.IsRebuysRangeDefault)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Rebuys}: {filter.RebuysRange.ToStringRounded()}", f => f.RebuysRange = def.RebuysRange);
			}

			if (hand.WentToShowdown != null)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.WentToShowdown}: {hand.WentToShowdown.Value}", f => f.ReportHandDataFilter.WentToShowdown = null);
			}
			
			if (hand.SomeonePostedBlindsOutOfQueue)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.BlindPostersOutOfQueue, f => f.ReportHandDataFilter.SomeonePostedBlindsOutOfQueue = false);
			}

			if (hand.WonHand)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.WonHand, f => f.ReportHandDataFilter.WonHand = false);
			}

			if (hand.IsInPositionFlop)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsInPositionFlop, f => f.ReportHandDataFilter.IsInPositionFlop = false);
			}

			if (hand.IsOutOfPositionFlop)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.IsOutOfPositionOnFlop, f => f.ReportHandDataFilter.IsOutOfPositionFlop = false);
			}

			if (hand.PlayerPositions != defHandFilter.PlayerPositions)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Positions}: {hand.PlayerPositions.GetDescription()}", f => f.ReportHandDataFilter.PlayerPositions = defHandFilter.PlayerPositions);
			}

			if (hand.PositionsOfFirstRaiser != defHandFilter.PositionsOfFirstRaiser)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.FirstRaiserPositionLower}: {hand.PositionsOfFirstRaiser.GetDescription()}",f => f.ReportHandDataFilter.PositionsOfFirstRaiser = defHandFilter.PositionsOfFirstRaiser);
			}

		    // An empty range yields no cell. The label is the range string shortened by
		    // CutOverflow(50).
		    if (hand.PreflopRange != null)
		    {
			    if (!hand.PreflopRange.IsEmpty)
			    {
				    yield return new ReportFilterCellViewModel($"{hand.PreflopRange.ToRangeString().CutOverflow(50)}", f => f.ReportHandDataFilter.PreflopRange = null);
			    }
		    }

		    // The action cells come from the editor's ActionFilter, given the action filter of the
		    // hand data being shown.
		    foreach (var filterCell in this.ReportFilter.ReportHandDataFilter.ActionFilter.ToFilterCells(hand.ActionFilter))
		    {
			    yield return filterCell;
		    }

			if (!trny.BuyIn.Overlaps(defTrnyFilter.BuyIn))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.BuyIn}: {trny.BuyIn.ToStringRounded()}", f => f.TournamentInfoFilter.BuyIn = defTrnyFilter.BuyIn);
			}
			if (trny.Room != defTrnyFilter.Room)
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Room}: {trny.Room.Value.FullName()}", f => f.TournamentInfoFilter.Room = defTrnyFilter.Room);
			}

			if (!trny.InitialStacksizeInBb.Overlaps(defTrnyFilter.InitialStacksizeInBb))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.InitialTrnyStacksizeInBb}: {trny.InitialStacksizeInBb.ToStringRounded()}", f => f.TournamentInfoFilter.InitialStacksizeInBb = defTrnyFilter.InitialStacksizeInBb);
			}

			if (!trny.TotalPlayers.Overlaps(defTrnyFilter.TotalPlayers))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.TotalPlayerInTrny}: {trny.TotalPlayers.ToStringRounded()}", f => f.TournamentInfoFilter.TotalPlayers = defTrnyFilter.TotalPlayers);
			}
			if (!trny.TableSize.Overlaps(defTrnyFilter.TableSize))
			{
				yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.TableSize}: {trny.TableSize.ToStringRounded()}", f => f.TournamentInfoFilter.TableSize = defTrnyFilter.TableSize);
			}
			if (trny.HasBounty)
			{
				yield return new ReportFilterCellViewModel(ZenreVex.Properties.Poker.HasBounty, f => f.TournamentInfoFilter.HasBounty = false);
			}
		}

        /// <summary>
        /// Files other than the active one, and null, are ignored.
        /// </summary>
        private void HandleFilterFileChanged(ReportFilterFileInfo filterInfo)
        {
            if (filterInfo != null && filterInfo == ActiveFileFilter)
            {
                OnFilterFileNameEdited();
            }
        }
	}
}
