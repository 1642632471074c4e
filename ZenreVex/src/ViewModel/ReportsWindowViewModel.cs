/*
 * Backs the reports window. It keeps a cash list and a tournament list of report view models,
 * remembers the selected report in each list, and mirrors the active tab's choice in
 * SelectedReport. When a player or alias is chosen, the player's statistics are loaded and handed
 * to every report, each report is marked stale, and only the visible one is rebuilt. Other reports
 * rebuild when they are next selected. Auto-imported hands for the chosen players only raise
 * IsRefreshRequired, which enables RefreshCommand to reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.ViewModel;

public class ReportsWindowViewModel : ObservableObject, IPlayerDialogObserver
{
    private readonly TournamentInfoRepository _tournamentInfoRepository;

    private readonly PlayersRepository _playersRepository;

    /// <summary>
    /// The dialog selects a single player or alias. Its provider is given this instance as its
    /// IPlayerDialogObserver.
    /// </summary>
    private PlayerDialogViewModel _playerDialog;

    /// <summary>
    /// ProccessHand sets this and OnPlayerDataUpdated clears it. It is also the CanExecute of
    /// RefreshCommand.
    /// </summary>
    private bool _isRefreshRequired;

    private ObservableCollection<ReportViewModel> _cashReports;

    private ReportViewModel _selectedCashReport;

    private ReportViewModel _selectedTournamentReport;

    private ObservableCollection<ReportViewModel> _tournamentReports;

    private bool _isCashReportsSelected;

    /// <summary>
    /// This is the report actually shown. It is meant to equal the remembered selection of
    /// whichever tab is active.
    /// </summary>
    private ReportViewModel _selectedReport;

    private bool _isLoading;

    private PlayerReportData _playerReportData;

    public PlayerDialogViewModel PlayerDialog
    {
        get => _playerDialog;
        set => _playerDialog = value;
    }

    /// <summary>
    /// Covers every report in both tabs, so one loop in OnSelectedPlayersChanged can reset them
    /// all.
    /// </summary>
    private IEnumerable<ReportViewModel> _Reports => CashReports.Union(TournamentReports);

    public bool IsRefreshRequired
    {
        get => _isRefreshRequired;
        set
        {
            _isRefreshRequired = value;
            RaisePropertyChanged("IsRefreshRequired");
        }
    }

    public ObservableCollection<ReportViewModel> CashReports
    {
        get => _cashReports;
        set
        {
            _cashReports = value;
            RaisePropertyChanged("CashReports");
        }
    }

    public ReportViewModel SelectedCashReport
    {
        get => _selectedCashReport;
        set
        {
            _selectedCashReport = value;
            // The choice is always remembered, but it becomes SelectedReport only while the cash
            // tab is active. Picking a report in the hidden tab does not build it.
            if (SelectedReport != value)
            {
                if (IsCashReportsSelected)
                {
                    SelectedReport = value;
                }
            }

            RaisePropertyChanged("SelectedCashReport");
        }
    }

    public ReportViewModel SelectedTournamentReport
    {
        get => _selectedTournamentReport;
        set
        {
            _selectedTournamentReport = value;
            if (SelectedReport != value && !IsCashReportsSelected)
            {
                SelectedReport = value;
            }

            RaisePropertyChanged("SelectedTournamentReport");
        }
    }

    public ObservableCollection<ReportViewModel> TournamentReports
    {
        get => _tournamentReports;
        set
        {
            _tournamentReports = value;
            RaisePropertyChanged("TournamentReports");
        }
    }

    public bool IsCashReportsSelected
    {
        get => _isCashReportsSelected;
        set
        {
            // Returning early when nothing changed skips the tab swap and the config write.
            if (_isCashReportsSelected == value)
            {
                return;
            }

            _isCashReportsSelected = value;
            RaisePropertyChanged("IsCashReportsSelected");
            // Switching tabs shows the report last picked in the new tab, which triggers its
            // update through the SelectedReport setter.
            SelectedReport = (value ? SelectedCashReport : SelectedTournamentReport);
            // The config is written and saved only when it differs.
            if (ConfigReports.I.IsCashReportsSelected != value)
            {
                ConfigReports.I.IsCashReportsSelected = value;
                ConfigReports.I.Save();
            }
        }
    }

    public ReportViewModel SelectedReport
    {
        get => _selectedReport;
        set
        {
            // UpdateSelectedReport runs before the field changes, so it receives the previous
            // report as oldValue.
            if (SelectedReport != value)
            {
                UpdateSelectedReport(_selectedReport, value);
            }

            _selectedReport = value;
            RaisePropertyChanged("SelectedReport");
        }
    }

    /// <summary>
    /// Each read builds a new menu instance.
    /// </summary>
    public NavigationMenuViewModel NavigationMenu =>
        new NavigationMenuViewModel(ZenreVex.Properties.Common.Reports);

    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            RaisePropertyChanged("IsLoading");
        }
    }

    public PlayerReportData PlayerReportData
    {
        get => _playerReportData;
        set => _playerReportData = value;
    }

    public ICommand RefreshCommand { get; set; }

    public ICommand OpenSessionsCommand { get; set; }

    public ICommand ExportHandsCommand { get; set; }

    /// <summary>
    /// The tournaments are read while the window opens; the tab, and the player or alias chosen
    /// last, come back from ConfigReports. Auto-imported hands may call for a refresh
    /// (ProccessHand).
    /// </summary>
    public ReportsWindowViewModel()
    {
        _tournamentInfoRepository = new TournamentInfoRepository();
        _tournamentInfoRepository.LoadAll();
        _playersRepository = new PlayersRepository();
        _playerDialog = new PlayerDialogViewModel
        {
            SelectMultiplePlayers = false,
            SelectedPlayersProvider = new MultiplePlayerSelectionProvider(this)
        };
        RefreshCommand = new RelayCommand(() => UpdateReportsWithServerData(null), CanUpdatePlayerData);
        OpenSessionsCommand = new RelayCommand(OpenSessions);
        // Export stays disabled until the selected report has statistics data.
        ExportHandsCommand = new RelayCommand(ExportHands, () => SelectedReport?.Psd != null);
        CashReports = new ObservableCollection<ReportViewModel>
        {
            new WinningsReportViewModel(ReportTypes.Results, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.Positions, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.PositionsFullRing, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.MultiTable, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.Rooms, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.FishCount, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.StackSizes, false, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.BbAmount, false, _tournamentInfoRepository),
            new GraphsReportViewModel(false, _tournamentInfoRepository)
        };
        TournamentReports = new ObservableCollection<ReportViewModel>
        {
            new TournamentsReportViewModel(ReportTypes.TournamentsResults, _tournamentInfoRepository),
            new TournamentsReportViewModel(ReportTypes.BuyIns, _tournamentInfoRepository),
            new TournamentsReportViewModel(ReportTypes.Rooms, _tournamentInfoRepository),
            new TournamentsReportViewModel(ReportTypes.LastTournaments, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.Positions, true, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.PositionsFullRing, true, _tournamentInfoRepository),
            new WinningsReportViewModel(ReportTypes.StackSizes, true, _tournamentInfoRepository),
            new GraphsReportViewModel(true, _tournamentInfoRepository)
        };
        // The backing field is set directly, so restoring the tab neither saves the config nor
        // touches SelectedReport. SelectedReport is still null here.
        _isCashReportsSelected = ConfigReports.I.IsCashReportsSelected;
        // Each tab starts on its first report.
        SelectedCashReport = CashReports[0];
        // Of the two assignments, only the one for the active tab passes its report on to
        // SelectedReport. That starts UpdateSelectedReport for it.
        SelectedTournamentReport = TournamentReports[0];
        Workflow.EventAggregator.GetEvent<ZenreVex.Import.HandAutoImported>().Subscribe(ProccessHand);
        _playerDialog.SelectedPlayersProvider.SelectSaved(ConfigReports.I.LastSelectedAliasId, ConfigReports.I.LastSelectedPlayer);
    }

    /// <summary>
    /// Clears the refresh flag and reloads data for the players currently selected. If the provider
    /// is null, the flag is still cleared but nothing reloads.
    /// </summary>
    private void OnPlayerDataUpdated()
    {
        IsRefreshRequired = false;
        if (PlayerDialog.SelectedPlayersProvider != null)
        {
            OnSelectedPlayersChanged(PlayerDialog.SelectedPlayersProvider.GetPlayers());
        }
    }

    /// <summary>
    /// The old report is cancelled only if its build is unfinished. The new one is built only if it
    /// is not already updated, so switching back to a built report reuses its results.
    /// </summary>
    private void UpdateSelectedReport(ReportViewModel oldValue, ReportViewModel value)
    {
        if (oldValue != null)
        {
            if (!oldValue.IsUpdated)
            {
                oldValue.CancelUpdating();
            }
        }

        if (value == null || value.IsUpdated)
        {
            return;
        }

        value.Update();
    }

    /// <summary>
    /// This is an async void handler, so the caller does not wait for it. Loading waits for the
    /// tournament repository first, because reports are built with it. A null statistics result is
    /// still assigned to every report.
    /// </summary>
    public async void OnSelectedPlayersChanged(IEnumerable<NicknameRoom> players)
    {
        IsLoading = true;
        if (_tournamentInfoRepository.IsLoading)
        {
            await _tournamentInfoRepository.WaitUntilLoadedAsync();
        }

        PlayerStatisticsData playerStatisticsData = await AliasHelper.GetPlayersPsdAsync(players.ToList());
        // A player with tournament hands but no cash hands is switched to the tournament tab
        // before the reports are refreshed.
        if (playerStatisticsData != null && !playerStatisticsData.HasCashDatas() && playerStatisticsData.HasTourneyDatas())
        {
            IsCashReportsSelected = false;
        }

        foreach (ReportViewModel report in _Reports)
        {
            // Marking every report stale makes each one rebuild with the new data when it is next
            // selected.
            report.IsUpdated = false;
            report.Psd = playerStatisticsData;
        }

        IsLoading = false;
        // The visible report is updated directly here, because SelectedReport did not change and
        // its setter would not update it.
        SelectedReport?.Update();
    }

    public void OnPlayerAliasSelected(PlayerAlias alias)
    {
        // Saving an alias clears any saved single player, so the two saved selections exclude each
        // other on the next start.
        ConfigReports.I.LastSelectedPlayer = null;
        ConfigReports.I.LastSelectedAliasId = alias.Id;
        ConfigReports.I.Save();
        OnSelectedPlayersChanged(alias.GetPlayers());
    }

    public void OnPlayerSelected(NicknameRoom player)
    {
        ConfigReports.I.LastSelectedPlayer = player;
        // An alias id of 0 marks that a single player, not an alias, was chosen last.
        ConfigReports.I.LastSelectedAliasId = 0;
        ConfigReports.I.Save();
        OnSelectedPlayersChanged(player.GetPlayers());
    }

    /// <summary>
    /// This only flags that a refresh is needed, and only when some selected player's nickname
    /// appears in the hand from the same room. Nothing reloads until RefreshCommand runs.
    /// </summary>
    private void ProccessHand(Hand hand)
    {
        if (!PlayerDialog.SelectedPlayersProvider.GetPlayers().Any(x => x.Room == hand.Room && hand.FindPlayer(x.Nickname) != null))
        {
            return;
        }

        IsRefreshRequired = true;
    }

    private void UpdateReportsWithServerData(object state)
    {
        // OnPlayerDataUpdated is run through the dispatcher when the calling thread is not STA.
        DispatcherHelper.InvokeIfNotSTA(OnPlayerDataUpdated, DispatcherPriority.Normal);
    }

    /// <summary>
    /// The sessions window's view model chooses the player or alias saved in ConfigSessions, so the
    /// one chosen here is saved there first and loaded once.
    /// </summary>
    private void OpenSessions()
    {
        // Selection is either an alias or a single player. Each cast below yields 0 or null for
        // the other kind.
        var selection = PlayerDialog.SelectedPlayersProvider.Selection;
        ConfigSessions.I.LastSelectedAliasId = (selection as PlayerAlias)?.Id ?? 0;
        ConfigSessions.I.LastSelectedPlayer = selection as NicknameRoom?;
        new SessionsWindow { DataContext = new SessionsWindowViewModel() }.Show();
    }

    /// <summary>
    /// Exports the hands the reports are built from with their tournaments' stored summaries.
    /// </summary>
    private async void ExportHands()
    {
        // Hand ids are copied while holding a lock on the statistics object. The export then
        // awaits on that copy without holding the lock.
        var psd = SelectedReport.Psd;
        List<int> handIds;
        lock (psd)
        {
            handIds = psd.ReportHandDatas.Select(x => x.HandId).ToList();
        }

        await new ExportHandsHelper().ExportWithDialog(handIds, new TournamentSummaryTextProvider());
    }

    private bool CanUpdatePlayerData()
    {
        return IsRefreshRequired;
    }
}
