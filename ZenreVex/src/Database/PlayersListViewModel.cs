/*
 * Keeps the players list in sync with the players and base-stats repositories, rebuilding it off
 * the UI thread with the cash or tournament filter saved in ConfigPlayersList. The constructor
 * subscribes to repository and event-aggregator events, and these handlers choose cash or
 * tournament mode and call UpdateAllPlayers. UpdateAllPlayers runs one rebuild at a time behind a
 * single-slot semaphore, filters and optionally sorts on a worker task, then swaps the bound
 * collection and view. Search results are kept in a separate FoundPlayers collection, filled when
 * the search box reports new text. ClearStatistics empties both lists and resets the filters,
 * while its flag stops any rebuild from publishing.
 */
using Gurock.SmartInspect;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace ZenreVex.Database
{
	public class PlayersListViewModel : ObservableObject, ISearchBoxObserver
	{
		public static int MaxPlayersToShow = 200;

		private ObservableCollection<PlayerInListViewModel> filteredPlayers;

		private ListCollectionView filteredPlayersView;

		private ObservableCollection<PlayerInListViewModel> foundPlayers;

		private ListCollectionView foundPlayersView;

		/// <summary>
		/// Replaced at the start of each rebuild; only ClearStatistics cancels it, which stops the
		/// worker loop early and keeps its result from being published.
		/// </summary>
		private CancellationTokenSource ctsFilteredPlayers;

		private SearchBoxViewModel searchBox;

		private int playersCount;

		private bool hasPlayers;

		private bool isSearching;

		private bool isUpdatingPlayers;

		/// <summary>
		/// Set when a player's hands change after the list was built, and cleared by any path that
		/// rebuilds with fresh criteria.
		/// </summary>
		private bool isRefreshRequired = false;

		private PlayersCashFilterViewModel cashFilter;

		private PlayersTournamentsFilterViewModel tournamentsFiter;

		private bool isInCashMode;

		private string sortingColumnId;

		private bool isExpanded;

		private bool toSortInUIThread;

		private PlayersRepository _playersRepository;

		private PlayersBaseStatsRepository _playersBaseStatsRepository;

		private PlayerNotesProvider _playerNotesProvider;

		private ICommand openPlayersPopupCommand;

		private ICommand refreshCommand;

		/// <summary>
		/// Starts with one free slot, so a second UpdateAllPlayers call waits until the running one
		/// releases it.
		/// </summary>
		private SemaphoreSlim _handsInfoUpdated;

		/// <summary>
		/// While true, filter-change handlers skip rebuilding and UpdateAllPlayers publishes
		/// nothing; ClearStatistics sets it only around its own steps.
		/// </summary>
		public bool _isProcessingStatiscsCleared = false;

		/// <summary>
		/// Saved filters missing from the config are written back at their defaults. The list is
		/// filled once the players repository has loaded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayersListViewModel()
		{
			_playersRepository = Workflow.Get<PlayersRepository>();
			_playersBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
			_playerNotesProvider = Workflow.Get<PlayerNotesProvider>();
			_handsInfoUpdated = new SemaphoreSlim(1, 1);
			SearchBox = new SearchBoxViewModel(this);
			if (ConfigPlayersList.I.PlayersCashFilter == null || ConfigPlayersList.I.PlayersTournamentsFilter == null)
			{
				ConfigPlayersList.I.PlayersCashFilter = ConfigPlayersList.I.PlayersCashFilter ?? PlayersCashFilterViewModel.CreateDefault();
				ConfigPlayersList.I.PlayersTournamentsFilter = ConfigPlayersList.I.PlayersTournamentsFilter ?? PlayersTournamentsFilterViewModel.CreateDefault();
				ConfigPlayersList.I.Save();
			}
			CashFilter = new PlayersCashFilterViewModel(ConfigPlayersList.I.PlayersCashFilter);
			CashFilter.FilterChanged += OnCashFilterChangedInUI;
			TournamentsFiter = new PlayersTournamentsFilterViewModel(ConfigPlayersList.I.PlayersTournamentsFilter);
			TournamentsFiter.FilterChanged += OnTournamentsFilterChangedInUI;
			isExpanded = ConfigPlayersList.I.IsExpanded;
			OpenPlayersPopupCommand = OpenMainPopupCommand;
			RefreshCommand = new RelayCommand(RefreshExecute);
			_playersRepository.PlayerUpdated += OnPlayerHandsModified;
			Workflow.EventAggregator.GetEvent<PlayersrRepositoryReloaded>().Subscribe(OnPlayersListUpdated);
			Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(OnStatisticsCleared);
			Workflow.EventAggregator.GetEvent<HandHistoryProcessed>().Subscribe(OnHandHistoryProcessed);
			Workflow.EventAggregator.GetEvent<TournamentSummaryProcessed>().Subscribe(OnTournamentSummaryProcessed);
			// Subscriptions are made first, so if the repository had already loaded, the list is
			// filled here directly.
			if (_playersRepository.IsLoaded)
			{
				OnPlayersListUpdated(_playersRepository);
			}
		}

		public ObservableCollection<PlayerInListViewModel> FilteredPlayers
		{
			get
			{
				return filteredPlayers;
			}
			set
			{
				filteredPlayers = value;
			}
		}

		public ListCollectionView FilteredPlayersView
		{
			get
			{
				return filteredPlayersView;
			}
			set
			{
				filteredPlayersView = value;
				RaisePropertyChanged("FilteredPlayersView");
			}
		}

		public ObservableCollection<PlayerInListViewModel> FoundPlayers
		{
			get
			{
				return foundPlayers;
			}
			set
			{
				foundPlayers = value;
			}
		}

		public ListCollectionView FoundPlayersView
		{
			get
			{
				return foundPlayersView;
			}
			set
			{
				foundPlayersView = value;
				RaisePropertyChanged("FoundPlayersView");
			}
		}

		public SearchBoxViewModel SearchBox
		{
			get
			{
				return searchBox;
			}
			set
			{
				searchBox = value;
				RaisePropertyChanged("SearchBox");
			}
		}

		public int PlayersCount
		{
			get
			{
				return playersCount;
			}
			set
			{
				playersCount = value;
				// HasPlayers is updated before PlayersCount's own notification, so both read
				// consistently when PlayersCount changes.
				HasPlayers = PlayersCount > 0;
				RaisePropertyChanged("PlayersCount");
			}
		}

		public bool HasPlayers
		{
			get
			{
				return hasPlayers;
			}
			set
			{
				hasPlayers = value;
				RaisePropertyChanged("HasPlayers");
			}
		}

		public bool IsSearching
		{
			get
			{
				return isSearching;
			}
			set
			{
				isSearching = value;
				RaisePropertyChanged("IsSearching");
			}
		}

		public bool IsUpdatingPlayers
		{
			get
			{
				return isUpdatingPlayers;
			}
			set
			{
				isUpdatingPlayers = value;
				RaisePropertyChanged("IsUpdatingPlayers");
			}
		}

		public bool IsRefreshRequired
		{
			get
			{
				return isRefreshRequired;
			}
			set
			{
				isRefreshRequired = value;
				RaisePropertyChanged("IsRefreshRequired");
			}
		}

		public PlayersCashFilterViewModel CashFilter
		{
			get
			{
				return cashFilter;
			}
			set
			{
				cashFilter = value;
				RaisePropertyChanged("CashFilter");
			}
		}

		public PlayersTournamentsFilterViewModel TournamentsFiter
		{
			get
			{
				return tournamentsFiter;
			}
			set
			{
				tournamentsFiter = value;
				RaisePropertyChanged("TournamentsFiter");
			}
		}

		public bool IsInCashMode
		{
			get
			{
				return isInCashMode;
			}
			set
			{
				isInCashMode = value;
				RaisePropertyChanged("IsInCashMode");
				// Switching mode also changes the sorting column: true gives "HandsCash", false
				// gives "HandsTournaments".
				SortingColumnId = (value ? "HandsCash" : "HandsTournaments");
			}
		}

		public string SortingColumnId
		{
			get
			{
				return sortingColumnId;
			}
			set
			{
				sortingColumnId = value;
				// Unlike the other properties, this notification is routed through
				// DispatcherHelper.InvokeIfNotSTA instead of being raised directly.
				DispatcherHelper.InvokeIfNotSTA(delegate
				{
					RaisePropertyChanged("SortingColumnId");
				}, System.Windows.Threading.DispatcherPriority.Normal);
			}
		}

		public bool IsExpanded
		{
			get
			{
				return isExpanded;
			}
			set
			{
				// The config is written only on an actual change, so setting the same value again
				// does not save.
				if (isExpanded != value)
				{
					ConfigPlayersList.I.IsExpanded = value;
					ConfigPlayersList.I.Save();
				}
				isExpanded = value;
				RaisePropertyChanged("IsExpanded");
			}
		}

		public bool ToSortInUIThread
		{
			get
			{
				return toSortInUIThread;
			}
			set
			{
				toSortInUIThread = value;
				RaisePropertyChanged("ToSortInUIThread");
			}
		}

		public ICommand OpenPlayersPopupCommand
		{
			get
			{
				return openPlayersPopupCommand;
			}
			set
			{
				openPlayersPopupCommand = value;
			}
		}

		public ICommand RefreshCommand
		{
			get
			{
				return refreshCommand;
			}
			set
			{
				refreshCommand = value;
			}
		}

		/// <summary>
		/// A new command is built on each read, and it can run only while in tournament mode.
		/// </summary>
		public ICommand SwitchToCashModeCommand => new RelayCommand(delegate
		{
			IsInCashMode = true;
			ConfigPlayersList.I.IsCashSelected = true;
			ConfigPlayersList.I.Save();
			// With both filters at their defaults, both modes show every player unfiltered, so
			// only the sorting column changes and no rebuild is done.
			if (!ConfigPlayersList.I.PlayersTournamentsFilter.IsDefault() || !ConfigPlayersList.I.PlayersCashFilter.IsDefault())
			{
				UpdateAllPlayers(GetCriteria(), toSort: true);
			}
		}, () => !IsInCashMode);

		public RelayCommand<PlayerInListViewModel> OpenMainPopupCommand => new RelayCommand<PlayerInListViewModel>(ProcessOpenPopupRequest, x => x != null);

		/// <summary>
		/// Mirror of SwitchToCashModeCommand; it can run only while in cash mode.
		/// </summary>
		public ICommand SwitchToTrnyModeCommand => new RelayCommand(delegate
		{
			IsInCashMode = false;
			ConfigPlayersList.I.IsCashSelected = false;
			ConfigPlayersList.I.Save();
			if (!ConfigPlayersList.I.PlayersTournamentsFilter.IsDefault() || !ConfigPlayersList.I.PlayersCashFilter.IsDefault())
			{
				UpdateAllPlayers(GetCriteria(), toSort: true);
			}
		}, () => IsInCashMode);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async void RefreshExecute()
		{
			IsSearching = false;
			// The search is cleared before the rebuild, so the filtered list is shown again, built
			// from the current mode's saved filter.
			SearchBox.SearchedText = null;
			UpdateAllPlayers(GetCriteria());
			IsRefreshRequired = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Func<PlayerInListViewModel, bool> GetCriteria()
		{
			if (IsInCashMode)
			{
				// Null means no filter, so every player passes in UpdateAllPlayers. The lambda
				// reads the config filter each time it runs, not once when it is created.
				return ConfigPlayersList.I.PlayersCashFilter.IsDefault() ? null : new Func<PlayerInListViewModel, bool>(x => x.HitsFilter(ConfigPlayersList.I.PlayersCashFilter));
			}
			return ConfigPlayersList.I.PlayersTournamentsFilter.IsDefault() ? null : new Func<PlayerInListViewModel, bool>(x => x.HitsFilter(ConfigPlayersList.I.PlayersTournamentsFilter));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTournamentsFilterChanged(PlayersTournametnsFilter filter)
		{
			LogSessions.Main.EnterMethod("PlayerListViewModel.OnTournamentsFilterChanged");
			ConfigPlayersList.I.PlayersTournamentsFilter = filter;
			ConfigPlayersList.I.Save();
			// The filter is always saved, but the list is rebuilt only when tournament mode is
			// showing. Unlike the mode switches, this rebuild does not re-sort.
			if (!IsInCashMode && !_isProcessingStatiscsCleared)
			{
				UpdateAllPlayers(filter.IsDefault() ? null : new Func<PlayerInListViewModel, bool>(x => x.HitsFilter(filter)));
			}
			LogSessions.Main.LeaveMethod("PlayerListViewModel.OnTournamentsFilterChanged");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCashFilterChanged(PlayersCashFilter filter)
		{
			LogSessions.Main.EnterMethod("PlayerListViewModel.OnCashFilterChanged");
			ConfigPlayersList.I.PlayersCashFilter = filter;
			ConfigPlayersList.I.Save();
			// Cash counterpart of OnTournamentsFilterChanged: saved always, rebuilt only in cash
			// mode and never while statistics are being cleared.
			if (IsInCashMode && !_isProcessingStatiscsCleared)
			{
				UpdateAllPlayers(filter.IsDefault() ? null : new Func<PlayerInListViewModel, bool>(x => x.HitsFilter(filter)));
			}
			LogSessions.Main.LeaveMethod("PlayerListViewModel.OnCashFilterChanged");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void UpdateAllPlayers(Func<PlayerInListViewModel, bool> filterFunc, bool toSort = false)
		{
			LogSessions.Main.EnterMethod("PlayerListViewModel.UpdateAllPlayers");
			LogSessions.Main.LogStackTrace("StackTrace", new StackTrace());
			// Checked before waiting and again after, since statistics may be cleared while this
			// call is waiting on the semaphore.
			if (!_isProcessingStatiscsCleared)
			{
				await _handsInfoUpdated.WaitAsync();
				if (_playersRepository.IsLoaded && _playersBaseStatsRepository.IsLoaded && !_isProcessingStatiscsCleared)
				{
					IsUpdatingPlayers = true;
					ctsFilteredPlayers = new CancellationTokenSource();
					ObservableCollection<PlayerInListViewModel> observableCollection = await Task.Factory.StartNew(delegate
					{
						List<PlayerInListViewModel> list = new List<PlayerInListViewModel>();
						// The view models are created lazily through Select, so this construction
						// also runs on the worker task.
						foreach (PlayerInListViewModel item in GetAllPlayersInUI())
						{
							if (ctsFilteredPlayers.IsCancellationRequested)
							{
								break;
							}
							if (filterFunc == null || filterFunc(item))
							{
								list.Add(item);
							}
						}
						if (toSort)
						{
							if (IsInCashMode)
							{
								// The keys are negated hand counts, for example 300 hands gives
								// -300 and 50 hands gives -50, so more hands gives a lower key.
								list.SortBy((PlayerInListViewModel x) => -x.HandsData.WinningsSummary.CashWinData.HandsCount);
							}
							else
							{
								list.SortBy((PlayerInListViewModel x) => -x.HandsData.WinningsSummary.TournamentsWinData.HandsCount);
							}
						}
						return list.ToObservableCollection();
					});
					// A result is dropped if ClearStatistics cancelled the token or is running, so
					// a cleared list is not filled again by a late rebuild.
					if (!ctsFilteredPlayers.IsCancellationRequested && !_isProcessingStatiscsCleared)
					{
						FilteredPlayers = observableCollection;
						// ToSortInUIThread is set to false before the view is swapped and back to
						// true after, so bindings see the flag turn true once the new view is in
						// place.
						if (toSort)
						{
							ToSortInUIThread = false;
						}
						// With an empty repository the view is bound to an empty list even when
						// FilteredPlayers holds items.
						if (_playersRepository.GetPlayersCount() > 0)
						{
							LogSessions.Main.LogMessage("Setting FilteredPlayersView. Count = " + FilteredPlayers.Count);
							FilteredPlayersView = new ListCollectionView(FilteredPlayers);
						}
						else
						{
							LogSessions.Main.LogMessage("Setting FilteredPlayerView. Count = 0, because _playersRepository.GetPlayersCount() == 0 and FilteredPlayers.Count = " + FilteredPlayers.Count);
							FilteredPlayersView = new ListCollectionView(new List<PlayerInListViewModel>());
						}
						if (toSort)
						{
							ToSortInUIThread = true;
						}
						// This is the repository's total, not the number of players that passed
						// the filter.
						PlayersCount = _playersRepository.PlayersCount;
					}
					IsUpdatingPlayers = false;
				}
				// Released on every path that waited, including when a repository was not yet
				// loaded.
				_handsInfoUpdated.Release();
			}
			LogSessions.Main.LeaveMethod("PlayerListViewModel.UpdateAllPlayers");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEnumerable<PlayerInListViewModel> GetAllPlayersInUI()
		{
			return GetPlayersListViewModels(_playersRepository.GetAllPlayers());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnSearchStarted()
		{
			IsSearching = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnSearchCompleted()
		{
			IsSearching = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async void OnSearchedTextChanged(string searchedText)
		{
			// IsUpdatingPlayers stays true during the search, which also stops the hand and
			// tournament handlers from rebuilding.
			IsUpdatingPlayers = true;
			// Matches any nickname containing the text, with no limit on the result count, and
			// builds the view models on a worker task.
			ObservableCollection<PlayerInListViewModel> foundPlayersNew = await Task.Factory.StartNew(() => GetPlayersListViewModels(SearchHelper.SearchByContain(searchedText, _playersRepository.GetAllPlayers(), (PlayerHandsData x) => x.Player.Nickname, int.MaxValue)).ToObservableCollection());
			FoundPlayers = foundPlayersNew;
			FoundPlayersView = new ListCollectionView(FoundPlayers);
			IsUpdatingPlayers = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEnumerable<PlayerInListViewModel> GetPlayersListViewModels(IEnumerable<PlayerHandsData> datas)
		{
			// Pairs each hand-data entry with its base stats when enumerated. Nothing is
			// materialized here.
			return datas.Select(ToPlayerInListViewModel);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearStatistics()
		{
			_isProcessingStatiscsCleared = true;
			// Cancels a running rebuild so its result is not published, and sets the flag before
			// the filter resets so those resets trigger no rebuild.
			ctsFilteredPlayers?.Cancel();
			FoundPlayers = null;
			FoundPlayersView = null;
			FilteredPlayers = null;
			FilteredPlayersView = null;
			IsSearching = false;
			PlayersCount = 0;
			CashFilter.ResetExecute();
			TournamentsFiter.ResetExecute();
			_isProcessingStatiscsCleared = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void ProcessOpenPopupRequest(PlayerInListViewModel player)
		{
			LogSessions.UserActions.LogMessage("User opens main popup from players' list \"{0}\", {1}", player.Nickname, player.Room);
			// The statistics lookup by nickname and room runs on a worker task; when it returns no
			// data, the popup is not shown and an exception is thrown instead.
			PlayerStatisticsData ctx = await Task.Factory.StartNew(() => Workflow.Get<PsdCache>().GetPsd(player.Nickname.ToNicknameRoom(player.Room)));
			if (ctx == null)
			{
				throw new InvalidOperationException("no data on the player");
			}
			// The game type is first asked for with the negated mode flag, and the current flag is
			// tried only when that gives null.
			GameTypeOption majorGameType = ctx.GetMajorGameType(!IsInCashMode);
			if (majorGameType == null)
			{
				majorGameType = ctx.GetMajorGameType(IsInCashMode);
			}
			GameTypeOption sel = majorGameType;
			string nickname = player.Nickname;
			Rooms room = player.Room;
			GameTypeOption selectedGameTypeOption = sel;
			StatisticsViewContext context = new StatisticsViewContext
			{
				IsOpenedFromPlayersList = true
			};
			bool? isSymmetric = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor)?.IsSymmetric;
			// Charts are restricted unless the subscription reports IsSymmetric as true: a missing
			// license or subscription gives null, which becomes true here, and false also becomes
			// true.
			context.IsPreflopChartsRestricted = !isSymmetric ?? true;
			StatisticsPopupService.ShowMainPopup(nickname, room, selectedGameTypeOption, context, null, ctx, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPlayersListUpdated(object _)
		{
			DispatcherHelper.Invoke(delegate
			{
				// A saved mode choice wins; without one, the mode comes from whether the
				// repository reports more cash hands than tournament hands.
				IsInCashMode = (ConfigPlayersList.I.IsCashSelected.HasValue ? ConfigPlayersList.I.IsCashSelected.Value : _playersRepository.CashHandsMoreThanTournaments);
				UpdateAllPlayers(GetCriteria(), toSort: true);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnActiveStatisticsUpdated(int _)
		{
			DispatcherHelper.Invoke(delegate
			{
				UpdateAllPlayers(GetCriteria(), toSort: true);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnStatisticsCleared(object _)
		{
			ClearStatistics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPlayerHandsModified(PlayerHandsData _)
		{
			// Checked before dispatching so that repeated updates after the flag is set do not
			// queue more UI invocations.
			if (!IsRefreshRequired)
			{
				DispatcherHelper.Invoke(delegate
				{
					IsRefreshRequired = true;
				});
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCashFilterChangedInUI(PlayersCashFilter cashFilter)
		{
			// Filter events are marshalled through the dispatcher, so the config write and the
			// rebuild start on that thread.
			DispatcherHelper.Invoke(delegate
			{
				OnCashFilterChanged(cashFilter);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTournamentsFilterChangedInUI(PlayersTournametnsFilter tournametnsFilter)
		{
			DispatcherHelper.Invoke(delegate
			{
				OnTournamentsFilterChanged(tournametnsFilter);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnWinningsChange(int newWinnings)
		{
			// The list is only filled automatically while empty, idle and with positive winnings.
			// Cash mode needs strictly more cash hands, so a tie selects tournaments.
			if (PlayersCount == 0 && !IsUpdatingPlayers && newWinnings > 0)
			{
				IsInCashMode = _playersRepository.TourneyHandsCount < _playersRepository.CashHandsCount;
				UpdateAllPlayers(GetCriteria(), toSort: true);
				IsRefreshRequired = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnHandHistoryProcessed(Hand hand)
		{
			// While fewer than 20 players are listed, every processed hand rebuilds the list.
			// Above that, the user has to refresh. Hands are built off the UI thread.
			DispatcherHelper.Invoke(delegate
			{
				if (PlayersCount < 20 && !IsUpdatingPlayers)
				{
					// As in OnWinningsChange, equal hand counts give tournament mode.
					IsInCashMode = _playersRepository.TourneyHandsCount < _playersRepository.CashHandsCount;
					UpdateAllPlayers(GetCriteria(), toSort: true);
					IsRefreshRequired = false;
				}
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTournamentSummaryProcessed(TournamentSummaryParseData tournamentSummary)
		{
			DispatcherHelper.Invoke(delegate
			{
				// Same threshold as for hand histories, but the current mode is kept rather than
				// recomputed from hand counts.
				if (PlayersCount < 20 && !IsUpdatingPlayers)
				{
					UpdateAllPlayers(GetCriteria(), toSort: true);
					IsRefreshRequired = false;
				}
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private PlayerInListViewModel ToPlayerInListViewModel(PlayerHandsData x)
		{
			// Base stats are looked up by nickname and room, so each row carries both the hand
			// data and the stored stats for that player.
			return new PlayerInListViewModel(x, _playersBaseStatsRepository.Get(x.Player.Nickname, x.Player.Room), false);
		}
	}
}
