/*
 * View model for a sessions window that shows either cash or tournament sessions for one chosen
 * player or alias over a date range. The constructor restores the mode, the date range and the
 * last selection from ConfigSessions, and the player dialog reports new picks back through
 * OnPlayerSelected or OnPlayerAliasSelected. A pick loads player statistics, gives them to both
 * session lists and loads only the list now shown. Changing the date range marks both lists
 * unloaded, and switching mode loads the shown list if it isn't loaded yet. Each choice is saved
 * back to ConfigSessions.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using Common;
using ZenreVex.Poker;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.DataModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
	public class SessionsWindowViewModel : global::Common.ObservableObject, IPlayerDialogObserver, IDisposable
	{
		private PlayersRepository pr;

		private ReportDateRangeViewModel dateRange;
		private CashSessionsViewModel cashSessions;
		private TournamentSessionsViewModel tournamentSessions;
		private PlayerDialogViewModel playerDialog;
		private NavigationMenuViewModel navigationMenu;

		private bool isLoading = false;

		/// <summary>
		/// Counts the player loads started. SetPlayers keeps its own number across the await, so
		/// only the newest request applies its result. For example, if request 1 is still loading
		/// when request 2 starts, request 1 returns without touching IsLoading or the lists.
		/// </summary>
		private int playersRequest;

		private bool isTourneysMode;

		public ReportDateRangeViewModel DateRange
		{
			get { return dateRange; }
			set
			{
				dateRange = value;
				RaisePropertyChanged();
			}
		}

		public CashSessionsViewModel CashSessions
		{
			get { return cashSessions; }
			set
			{
				cashSessions = value;
				RaisePropertyChanged();
			}
		}
		public TournamentSessionsViewModel TournamentSessions
		{
			get { return tournamentSessions; }
			set
			{
				tournamentSessions = value;
				RaisePropertyChanged();
			}
		}
		public PlayerDialogViewModel PlayerDialog
		{
			get { return playerDialog; }
			set
			{
				playerDialog = value;
				RaisePropertyChanged();
			}
		}
		public NavigationMenuViewModel NavigationMenu
		{
			get { return navigationMenu; }
			set
			{
				navigationMenu = value;
				RaisePropertyChanged();
			}
		}

		public bool IsLoading
		{
			get { return isLoading; }
			set
			{
				isLoading = value;
				RaisePropertyChanged();
			}
		}

		public bool IsTourneysMode
		{
			get { return isTourneysMode; }
			set
			{
				// Acts only on a real change, so setting the same mode again neither reloads nor
				// saves the config.
				if (isTourneysMode != value)
				{
					isTourneysMode = value;
					RaisePropertyChanged();
					SelectedSessionsChanged();
				}
			}
		}

		public ISessionsViewModel SelectedSessions
		{
			get
			{
				ISessionsViewModel selectedSessions = null;
				
				if(!IsTourneysMode)
				{
					selectedSessions = CashSessions;
				}
				else
				{
					selectedSessions = TournamentSessions;
				}

				return selectedSessions;
			}
		}

		public ICommand ExportCommand { get; }

		/// <summary>
		/// The hands of the session chosen in the list shown; null while none is.
		/// </summary>
		private List<ReportHandData> SelectedSessionHands => IsTourneysMode ? TournamentSessions.SelectedSession?.HandDatas : CashSessions.SelectedSession?.HandDatas;

		/// <summary>
		/// The mode, the date range and the player or alias chosen last come back from
		/// ConfigSessions.
		/// </summary>
		public SessionsWindowViewModel()
		{
			var savedDateRange = ConfigSessions.I.DateRange;
			DateRange = new ReportDateRangeViewModel { LastAppliedDateRange = savedDateRange };
			DateRange.SetModel(savedDateRange);
			DateRange.DateRangeChanged += OnDateRangeChanged;
			CashSessions = new CashSessionsViewModel { ReportDateRange = savedDateRange };
			TournamentSessions = new TournamentSessionsViewModel { ReportDateRange = savedDateRange };
			NavigationMenu = new NavigationMenuViewModel(ZenreVex.Properties.Common.Sessions);
			// Sets the field rather than the property, so SelectedSessionsChanged doesn't run
			// before the player dialog and the statistics exist.
			isTourneysMode = ConfigSessions.I.IsTourniesSessionsSelected;
			PlayerDialog = new PlayerDialogViewModel
			{
				SelectMultiplePlayers = false,
				SelectedPlayersProvider = new MultiplePlayerSelectionProvider(this)
			};
			PlayerDialog.SelectedPlayersProvider.SelectSaved(ConfigSessions.I.LastSelectedAliasId, ConfigSessions.I.LastSelectedPlayer);
			// Export is enabled only while the shown list has a chosen session with a hand list.
			ExportCommand = new RelayCommand(ExportSelectedSession, () => SelectedSessionHands != null);
		}

		/// <summary>
		/// Exports the chosen session's hands with their tournaments' stored summaries.
		/// </summary>
		private async void ExportSelectedSession()
		{
			await new ExportHandsHelper().ExportWithDialog(SelectedSessionHands.Select(x => x.HandId), new TournamentSummaryTextProvider());
		}

		private async void SetPlayers(IPlayersProvider playersProvider)
		{
			int request = ++playersRequest;
			IsLoading = true;
			PlayerStatisticsData psd = await AliasHelper.GetPlayersPsdAsync(playersProvider.GetPlayers().ToList());
			if (request != playersRequest)
				return;
			IsLoading = false;
			// With no statistics, both lists keep what they held before and nothing is loaded.
			if (psd != null)
			{
				CashSessions.Psd = psd;
				CashSessions.IsLoaded = false;

				TournamentSessions.IsLoaded = false;
				TournamentSessions.Psd = psd;

				CashSessions.Players = playersProvider;
				TournamentSessions.Players = playersProvider;

				// A player with tournament data but no cash data switches to tournament mode, and
				// the setter saves that mode too.
				if (!psd.HasCashDatas() && psd.HasTourneyDatas())
					IsTourneysMode = true;

				await SelectedSessions.Load();
			}
		}

		public void OnPlayerAliasSelected(PlayerAlias alias)
		{
			// The saved player is cleared so that the config names only the alias.
			ConfigSessions.I.LastSelectedPlayer = null;
			ConfigSessions.I.LastSelectedAliasId = alias.Id;

			ConfigSessions.I.Save();

			SetPlayers(alias);
		}

		public void OnPlayerSelected(NicknameRoom player)
		{
			ConfigSessions.I.LastSelectedPlayer = player;
			// Alias id 0 is stored next to the player, in place of the last alias.
			ConfigSessions.I.LastSelectedAliasId = 0;
			
			ConfigSessions.I.Save();

			SetPlayers(player);
		}

		private async void OnDateRangeChanged(ReportDateRange dateRange)
		{
			ConfigSessions.I.DateRange = dateRange;
			ConfigSessions.I.Save();
			// Both lists are marked unloaded, so the hidden one loads with the new range when the
			// mode is switched to it.
			CashSessions.IsLoaded = false;
			TournamentSessions.IsLoaded = false;
			CashSessions.ReportDateRange = dateRange;
			TournamentSessions.ReportDateRange = dateRange;
			await SelectedSessions.Load();
		}

		private async void SelectedSessionsChanged()
		{
			// An already loaded list is reused, so switching back and forth doesn't reload it.
			if (!SelectedSessions.IsLoaded)
			{
				await SelectedSessions.Load();
			}
			// The mode is saved after any load finishes.
			ConfigSessions.I.IsTourniesSessionsSelected = IsTourneysMode;
			ConfigSessions.I.Save();
		}

		#region IDisposable

		/// <summary>
		/// Disposes only the two session lists.
		/// </summary>
		public void Dispose()
		{
			cashSessions?.Dispose();
			tournamentSessions?.Dispose();
		}

		#endregion // IDisposable
	}
}
