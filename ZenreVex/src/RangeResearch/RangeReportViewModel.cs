/*
 * Backs the editor for one range report. It copies a RangeReport's settings into bindable
 * properties in SetModel and writes them back in GetModel. After the constructor subscribes its
 * handlers, edits to the main parameters, the stats range, the expression or the custom dialogs
 * save the report at once through SaveReport. Building runs asynchronously through
 * RangeReportBuilder under a CancellationTokenSource that StopCmd can cancel. The result is then
 * saved on a background task, summarised in BuildProgressResult and exposed as Result. The custom
 * filter and custom popup dialogs exclude each other: choosing an entity in one clears the other
 * and disables it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Common.Controls.CustomControls;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// Holds the editable state of one report. Most setters raise PropertyChanged, and for six
    /// property names that notification also persists the report.
    /// </summary>
    public class RangeReportViewModel : MultiEntityViewModel<RangeReport>, IReportLoadingObserver
    {
        // Set before the base constructor runs SetModel, which reads the stored header.
        private readonly IRangeResearchDbService rangeResearchDbService = Workflow.Get<IRangeResearchDbService>();
        /// <summary>
        /// Replaced at the start of each build, so StopCmd cancels only the most recent build's
        /// token.
        /// </summary>
        private CancellationTokenSource cts;
        private List<Rooms> availableRooms;
        /// <summary>
        /// True only while a finished build's result is being saved, so CanStopCmd disables the
        /// stop command for that span.
        /// </summary>
        private bool suppressReportRebuild;
        private List<PopupProfile> availablePopupProfiles;
        /// <summary>
        /// Index 0 holds a placeholder marker whose Color is null and means no marker; GetModel
        /// stores Guid.Empty for it.
        /// </summary>
        private List<ColorMarker> availableColorMarkers;
        private List<GameTypeOption> availableGameTypes;
        /// <summary>
        /// Index 0 is null and means no alias; GetModel stores 0 for it.
        /// </summary>
        private List<PlayerAlias> availableAliases;
        private PlayerAlias selectedAlias;
        private bool isNameInEditMode;
        private BaseStatsRangeViewModel baseStatsRange;
        private StatisticalExpressionViewModel expression;
        private bool isFish;
        private bool isReg;
        private ColorMarker colorMarker;
        private GameTypeOption game_type;
        private ProgressViewModel buildProgress;
        private bool hasReportResult;
        /// <summary>
        /// Summary text of the last build, either read from the stored header in SetModel or
        /// composed at the end of BuildReport.
        /// </summary>
        private string buildProgressResult;
        private PopupProfile popupProfile;
        private Rooms room;
        private bool isOpeningReport;
        private double loadReportProgressPercents;
        private RangeReportResultViewModel result;
        private bool isReportTabSelected;
        private CustomFilterDialogViewModel customFilterDialog;
        private CustomPopupDialogViewModel customPopupDialog;
        private bool isCustomPopupDialogAvailable;
        private bool isCustomFilterDialogAvailable;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RangeReportViewModel(RangeReport model) : base(model)
        {
            // Every value of the Rooms enum, including Unrecognized, which here stands for any
            // room.
            AvailableRooms = EnumHelper.GetValues<Rooms>().ToList();
            AvailableGameTypes = ConfigGameTypes.I.GameTypes;
            // ReloadColorMarkers keeps a ColorMarker that is already set and falls back to the
            // placeholder only when it is null.
            ReloadColorMarkers();
            ReloadPopupProfiles();
            ReloadAliases();

            var eventAggregator = Workflow.EventAggregator;
            // Each of these handlers rebuilds its whole list, so the dropdowns follow changes to
            // the config and the repositories.
            eventAggregator.GetEvent<SingletonChanged<ConfigColorMarkers>>().Subscribe(ConfigColorMarkers_ColorMarkersChanged);
            eventAggregator.GetEvent<SingletonChanged<ConfigGameTypes>>().Subscribe(I_GameTypeDictionaryChanged);
            eventAggregator.GetEvent<MultiEntityCreated<PopupProfile>>().Subscribe(AvailableProfileOnEntityAdded);
            eventAggregator.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(AvailableProfileOnEntityDeleted);
            eventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(AvailableProfileOnEntityChanged);
            eventAggregator.GetEvent<MultiEntityCreated<PlayerAlias>>().Subscribe(Repository_OnEntityAdded);
            eventAggregator.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(OnAliasEntityDeleted);
            eventAggregator.GetEvent<MultiEntitySaved<PlayerAlias>>().Subscribe(OnAliasEntityChanged);

            // Subscribed after the lists are loaded, so loading saves nothing.
            PropertyChanged += ReportParameters_PropertyChanged;
            // Any change to the stats range, and any property change on the expression, saves the
            // report immediately.
            BaseStatsRange.Changed += BaseStatsRange_OnRangeChanged;
            Expression.PropertyChanged += ExpressionPropertyChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(RangeReport model)
        {
            base.SetModel(model);
            // Wraps the model's range and expression in editable view models; the expression is
            // required to evaluate to a boolean.
            BaseStatsRange = new BaseStatsRangeViewModel(model.BaseStatsRange, true, null);
            Expression = new StatisticalExpressionViewModel(model.Expression, true, null) { ShouldBeBoolean = true };
            IsReg = model.IsReg;
            IsFish = model.IsFish;
            // Guid.Empty means no marker. An id with no matching config marker also yields null.
            ColorMarker = model.ColorMarkerId != Guid.Empty ? ConfigColorMarkers.I.ColorMarkers.FirstOrDefault(x => x.Id == model.ColorMarkerId) : null;
            // An id of 0 means no game type was stored.
            GameType = model.GameTypeOptionId != 0 ? ConfigGameTypes.I.FindGameType(model.GameTypeOptionId) : null;

            // Falls back to the first configured game type. If that list is empty, GameType stays
            // null and both build commands stay disabled.
            if (GameType == null)
                GameType = ConfigGameTypes.I.GameTypes.FirstOrDefault();

            // Falls back to the first profile in the repository when the stored id resolves to
            // nothing.
            PopupProfile = model.PopupProfileId.GetEntity<PopupProfile>() ?? Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault();

            // A null room in the model stands for any room, shown as Unrecognized; GetModel maps
            // Unrecognized back to null.
            Room = model.Room ?? Rooms.Unrecognized;

            // Header of a previously saved build; null when this report has never been built, and
            // then the summary text is left unchanged.
            RangeReportResultHeader reportResult = rangeResearchDbService.GetReportHeader(model.Id);
            if (reportResult != null)
            {
                // Custom filter and popup reports show found players and hands processed. Other
                // reports show found/processed and loaded/found, e.g. 12 found of 300 processed
                // with 10 loaded gives "12/300 …, 10/12 …".
                BuildProgressResult = reportResult.Report.IsCustomFilterReport || reportResult.Report.IsCustomPopupReport ? $"{reportResult.PlayersFound} {Properties.RangeResearch.PlayersFound}, {reportResult.HandsProcessed} {Properties.RangeResearch.HandsProcessed}" :
                $"{reportResult.PlayersFound}/{reportResult.PlayersProcessed} {Properties.RangeResearch.PlayersFound}, {reportResult.PlayersLoaded}/{reportResult.PlayersFound} {Properties.RangeResearch.PlayersLoaded}";
                // A default DateTime means no build time was recorded, so the second line is
                // omitted.
                if (reportResult.DateBuilt != default(DateTime))
                {
                    BuildProgressResult += $"\n{Properties.RangeResearch.Built} {reportResult.DateBuilt}";
                }
            }

            // 0 means no alias; SelectedAlias then keeps its current value.
            if (model.AliasId != 0)
            {
                SelectedAlias = model.AliasId.GetEntity<PlayerAlias>();
            }

            CustomFilterDialog = new CustomFilterDialogViewModel(model.CustomFilter) { EntityName = PropertiesHelper<Properties.Common>.GetValue("Stat") };
            CustomPopupDialog = new CustomPopupDialogViewModel(model.CustomPopup);
            // These handlers keep the filter and popup choices mutually exclusive and save after
            // every change.
            CustomPopupDialog.SelectedEntityChanged += CustomPopupOnSelectedEntityChanged;
            CustomFilterDialog.SelectedEntityChanged += CustomFilterDialogWindowSelectedEntityChanged;

            // Each dialog is available only while the other has no stored entity, so a loaded
            // report never offers both.
            IsCustomFilterDialogAvailable = model.CustomPopup == null;
            IsCustomPopupDialogAvailable = model.CustomFilter == null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override RangeReport GetModel(RangeReport model)
        {
            // The placeholder marker (null Color) or no marker becomes Guid.Empty, mirroring the
            // lookup in SetModel.
            model.ColorMarkerId = ColorMarker != null && ColorMarker.Color != null ? ColorMarker.Id : Guid.Empty;

            model.BaseStatsRange = BaseStatsRange.GetModel();
            model.Expression = Expression.GetModel();
            model.IsReg = IsReg;
            model.IsFish = IsFish;
            // Needs GameType to be non-null; the build commands are gated on that by
            // CanGameTypeChosen.
            model.GameTypeOptionId = GameType.Id;
            // Inverse of the mapping in SetModel: Unrecognized is stored as null, meaning any
            // room.
            model.Room = Room == Rooms.Unrecognized ? null : (Rooms?)Room;
            model.PopupProfileId = PopupProfile?.Id ?? 0;
            model.AliasId = SelectedAlias?.Id ?? 0;
            model.CustomFilter = CustomFilterDialog.Entity;
            model.CustomPopup = CustomPopupDialog.Entity;

            base.GetModel(model);

            return model;
        }

        /// <summary>
        /// Within this class it is assigned only in the constructor, so the setter raises no change
        /// notification.
        /// </summary>
        public List<Rooms> AvailableRooms
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return availableRooms; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                availableRooms = value;
            }
        }

        public List<PopupProfile> AvailableProfiles
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return availablePopupProfiles; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                availablePopupProfiles = value;
                RaisePropertyChanged(nameof(AvailableProfiles));
            }
        }

        public List<ColorMarker> AvailableColorMarkers
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return availableColorMarkers; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                availableColorMarkers = value;
                RaisePropertyChanged(nameof(AvailableColorMarkers));
            }
        }

        public List<GameTypeOption> AvailableGameTypes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return availableGameTypes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                availableGameTypes = value;
                RaisePropertyChanged(nameof(AvailableGameTypes));
            }
        }

        public List<PlayerAlias> AvailableAliases
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return availableAliases; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                availableAliases = value;
                RaisePropertyChanged(nameof(AvailableAliases));
            }
        }

        /// <summary>
        /// A change here is one of the six that ReportParameters_PropertyChanged turns into an
        /// immediate save.
        /// </summary>
        public PlayerAlias SelectedAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                selectedAlias = value;
                RaisePropertyChanged(nameof(SelectedAlias));
            }
        }

        /// <summary>
        /// Режим редактирования названия отчета
        /// </summary>
        public bool IsNameInEditMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isNameInEditMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isNameInEditMode = value;
                RaisePropertyChanged(nameof(IsNameInEditMode));
            }
        }

        /// <summary>
        /// Диапазон статистик которые фильтруют данные отчета
        /// </summary>
        public BaseStatsRangeViewModel BaseStatsRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return baseStatsRange; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                baseStatsRange = value;
                RaisePropertyChanged(nameof(BaseStatsRange));
            }
        }

        /// <summary>
        /// Выражения статистик для вывода
        /// </summary>
        public StatisticalExpressionViewModel Expression
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return expression; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                expression = value;
                RaisePropertyChanged(nameof(Expression));
            }
        }

        /// <summary>
        /// Changing either flag saves the report through ReportParameters_PropertyChanged.
        /// </summary>
        public bool IsFish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isFish; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isFish = value;
                RaisePropertyChanged(nameof(IsFish));
            }
        }

        public bool IsReg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isReg; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isReg = value;
                RaisePropertyChanged(nameof(IsReg));
            }
        }

        /// <summary>
        /// Setting it saves the report; the null-Color placeholder stands for no marker.
        /// </summary>
        public ColorMarker ColorMarker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return colorMarker; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                colorMarker = value;
                RaisePropertyChanged(nameof(ColorMarker));
            }
        }

        /// <summary>
        /// Setting it saves the report; a null value disables both build commands.
        /// </summary>
        public GameTypeOption GameType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return game_type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                game_type = value;
                RaisePropertyChanged(nameof(GameType));
            }
        }

        public ProgressViewModel BuildProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return buildProgress; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                buildProgress = value;
                RaisePropertyChanged(nameof(BuildProgress));
            }
        }

        public bool HasReportResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hasReportResult; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hasReportResult = value;
                RaisePropertyChanged(nameof(HasReportResult));
            }
        }

        public string BuildProgressResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return buildProgressResult; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                buildProgressResult = value;
                RaisePropertyChanged(nameof(BuildProgressResult));
            }
        }

        /// <summary>
        /// Unlike the other selectors, a change here does not trigger an automatic save.
        /// </summary>
        public PopupProfile PopupProfile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return popupProfile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                popupProfile = value;
                RaisePropertyChanged(nameof(PopupProfile));
            }
        }

        /// <summary>
        /// Setting it saves the report; Unrecognized is persisted as null.
        /// </summary>
        public Rooms Room
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return room; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                room = value;
                RaisePropertyChanged(nameof(Room));
            }
        }

        public bool IsOpeningReport
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isOpeningReport; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isOpeningReport = value;
                RaisePropertyChanged(nameof(IsOpeningReport));
            }
        }

        public double LoadReportProgressPercents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return loadReportProgressPercents; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                loadReportProgressPercents = value;
                RaisePropertyChanged(nameof(LoadReportProgressPercents));
            }
        }

        public RangeReportResultViewModel Result
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return result; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                result = value;
                RaisePropertyChanged(nameof(Result));
            }
        }

        public bool IsReportTabSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isReportTabSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isReportTabSelected = value;
                RaisePropertyChanged(nameof(IsReportTabSelected));
            }
        }

        public CustomFilterDialogViewModel CustomFilterDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return customFilterDialog; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                customFilterDialog = value;
                RaisePropertyChanged(nameof(CustomFilterDialog));
            }
        }

        public CustomPopupDialogViewModel CustomPopupDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return customPopupDialog; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                customPopupDialog = value;
                RaisePropertyChanged(nameof(CustomPopupDialog));
            }
        }

        /// <summary>
        /// True when a custom popup or filter is chosen. Such reports pass validation even when the
        /// database has no built hands.
        /// </summary>
        public bool ContainsStatsToBuild => CustomPopupDialog.Entity != null || CustomFilterDialog.Entity != null;

        public bool IsCustomPopupDialogAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isCustomPopupDialogAvailable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isCustomPopupDialogAvailable = value;
                RaisePropertyChanged(nameof(IsCustomPopupDialogAvailable));
            }
        }

        public bool IsCustomFilterDialogAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isCustomFilterDialogAvailable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isCustomFilterDialogAvailable = value;
                RaisePropertyChanged(nameof(IsCustomFilterDialogAvailable));
            }
        }

        /// <summary>
        /// A new RelayCommand is returned on each read; its CanExecute is re-evaluated when
        /// BuildReport forces a command requery.
        /// </summary>
        public System.Windows.Input.ICommand BuildReportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(BuildReport, CanBuildReport); }
        }

        public System.Windows.Input.ICommand RebuildReportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(RebuildReport, CanRebuildReport); }
        }

        public System.Windows.Input.ICommand StopCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(StopCmd, CanStopCmd); }
        }

        /// <summary>
        /// Deletes the stored report on a background task, then saves the current settings and
        /// builds again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void RebuildReport()
        {
            if (ValidateReportParameters())
            {
                // Uses Model.Id, the id of the report this view model was loaded with.
                await Task.Factory.StartNew(() => Workflow.Get<IRangeResearchDbService>().DeleteReport(Model.Id));
                RangeReport report = GetModel().SaveEntity();

                await BuildReport(report);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void BuildReport()
        {
            if (ValidateReportParameters())
            {
                RangeReport report = GetModel().SaveEntity();
                await BuildReport(report);
            }
        }

        /// <summary>
        /// Запуск построения отчета для определенной выборки
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task BuildReport(RangeReport report)
        {
            // Null when the builder produced no data; later steps handle that case rather than
            // assuming a result.
            RangeReportResultData reportResultData;

            RangeReportResult reportResult;

            // The total player count gives the observer the size of the loading phase.
            int playersToLoad = Workflow.Get<PlayersRepository>().PlayersCount;

            RangeReportBuildObserver reportBuildObserver = new RangeReportBuildObserver(playersToLoad);

            // Clearing the flag before building lets CanBuildReport and CanRebuildReport depend
            // only on BuildProgress while the build runs.
            BuildProgressResult = null;
            HasReportResult = false;

            BuildProgress = new ProgressViewModel(reportBuildObserver);
            RangeReportBuilder reportBuilder = new RangeReportBuilder(reportBuildObserver);

            // Makes WPF re-query CanExecute now, so Build, Rebuild and Stop reflect the new
            // progress state without waiting for user input.
            CommandManager.InvalidateRequerySuggested();
            cts = new CancellationTokenSource();
            // The fresh token ties this build to StopCmd.
            reportResultData = await reportBuilder.BuildReportAsync(report, cts.Token);

            reportResult = new RangeReportResult()
            {
                Data = reportResultData,
                Header = new RangeReportResultHeader(report, reportResultData?.PlayersFound ?? 0, reportBuildObserver.PlayersProcessedWhileFinding, reportBuildObserver.LoadedPlayers, reportBuildObserver.HandsProcessed, DateTime.Now)
            };

            reportBuildObserver.OnSavingStarted();
            // Raised around the save so the stop command stays disabled until the result is
            // stored.
            this.suppressReportRebuild = true;
            {
                // The save runs on a thread-pool task so the UI thread stays responsive.
                await Task.Factory.StartNew(() => Workflow.Get<IRangeResearchDbService>().SaveReport(reportResult));
            }
            this.suppressReportRebuild = false;

            reportBuildObserver.OnSavingCompleted();

            // With no data the flag stays false, so Build rather than Rebuild is offered
            // afterwards.
            if (reportResult.Data != null)
                HasReportResult = true;
            else
                HasReportResult = false;

            // The wording here differs from the stored-header text in SetModel.
            if (report.IsCustomFilterReport || report.IsCustomPopupReport)
            {
                BuildProgressResult = string.Format("{0} {1}, {2} {3}", reportBuildObserver.FoundPlayers, Properties.RangeResearch.PlayersFound,
                                                                        reportBuildObserver.HandsProcessed, Properties.RangeResearch.HandsProcessed);
            }
            else
            {
                // E.g. 10 loaded of 300 processed after 1 h 2 min 5 s gives "10/300 …, 01:02:05",
                // with the elapsed time formatted as hours:minutes:seconds.
                BuildProgressResult = string.Format("{0}/{1} {2}, {3}",
                                        reportBuildObserver.LoadedPlayers, reportBuildObserver.PlayersProcessedWhileFinding, Properties.RangeResearch.PlayersFound,
                                        reportBuildObserver.ElapsedTime.ToString("hh\\:mm\\:ss"));
            }
            // Re-query command states now that the build and save are done.
            CommandManager.InvalidateRequerySuggested();
            // Replaces any earlier result view model and selects it so the new report is shown.
            Result = new RangeReportResultViewModel(reportResult);
            Result.IsSelected = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanGameTypeChosen()
        {
            return GameType != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReloadColorMarkers()
        {
            // ToList copies the config markers so the placeholder insert below does not touch the
            // config's list.
            AvailableColorMarkers = ConfigColorMarkers.I.ColorMarkers.ToList();
            AvailableColorMarkers.Insert(0, new ColorMarker() { Color = null });
            // Keeps the current marker, or the placeholder when none is chosen.
            ColorMarker = ColorMarker ?? AvailableColorMarkers.First();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReloadPopupProfiles()
        {
            // Assigns a whole new list so bindings get a change notification.
            AvailableProfiles = Workflow.Get<Repository<PopupProfile>>().ListObjects;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReloadAliases()
        {
            // Prepends a null "no alias" entry, and Union also drops duplicates, e.g. repository
            // [A, B] gives [null, A, B].
            AvailableAliases = new List<PlayerAlias>(new List<PlayerAlias>() { null }.Union(Workflow.GetOrThrow<Repository<PlayerAlias>>().ListObjects));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateReportParameters()
        {
            // With no built hands in the database and no custom popup or filter chosen there is
            // nothing to build, so the user is told and the build stops.
            if (!ReportExists() && !ContainsStatsToBuild)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.RangeResearch.EmptyDatabaseMsg);
                return false;
            }

            // An empty expression is accepted; a non-empty one that is not yet verified is
            // verified on demand.
            if (!string.IsNullOrWhiteSpace(Expression.Value) && !Expression.IsVerified)
            {
                Expression.VerifyCommand.Execute(null);
                // Verification failed, so the build is refused with a message.
                if (!Expression.IsVerified)
                {
                    Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.RangeResearch.VerifyExpressoinMsg);

                    return false;
                }
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReportExists()
        {
            // Counts built hands in the database; any count above zero counts as existing data.
            return ZenreVex.Database.DatabaseService.GetBuiltHandsCount() > 0;
        }

        /// <summary>
        /// Сохранение отчета в бд и в объект RangeReport
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveReport()
        {
            // Pulls every editable value into the model before persisting it.
            RangeReport model = GetModel();
            model.SaveEntity();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPlayerDataLoaded()
        {
        }

        #region событие изменения добавления меток цвета в конфиге цветовых меток
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigColorMarkers_ColorMarkersChanged(ConfigColorMarkers obj)
        {
            ReloadColorMarkers();
        }
        #endregion

        #region изменение словаря игровых типов
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void I_GameTypeDictionaryChanged(ConfigGameTypes obj)
        {
            // Only the list is replaced; the selected GameType keeps its current value.
            AvailableGameTypes = ConfigGameTypes.I.GameTypes;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AvailableProfileOnEntityAdded(PopupProfile obj)
        {
            ReloadPopupProfiles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AvailableProfileOnEntityDeleted(PopupProfile obj)
        {
            ReloadPopupProfiles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AvailableProfileOnEntityChanged(PopupProfile obj)
        {
            ReloadPopupProfiles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Repository_OnEntityAdded(PlayerAlias alias)
        {
            ReloadAliases();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAliasEntityDeleted(PlayerAlias alias)
        {
            ReloadAliases();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAliasEntityChanged(PlayerAlias alias)
        {
            ReloadAliases();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportParameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these six names trigger a save; notifications for other properties, such as
            // PopupProfile or the progress fields, do not.
            if (e.PropertyName == "IsFish" || e.PropertyName == "IsReg" || e.PropertyName == "ColorMarker" || e.PropertyName == "GameType" || e.PropertyName == "Room" || e.PropertyName == "SelectedAlias")
                SaveReport();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BaseStatsRange_OnRangeChanged(BaseStatsRangeViewModel obj)
        {
            SaveReport();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every expression property change saves, whichever property raised it.
            SaveReport();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CustomPopupOnSelectedEntityChanged(Popup selectedPopup)
        {
            // Choosing a popup clears the filter, since the two choices exclude each other.
            if (selectedPopup != null)
            {
                CustomFilterDialog.Entity = null;

                // When a result is already shown, its stored header is updated to the new popup
                // and saved, and the result is marked as not loaded.
                if (Result?.Result?.Header?.Report != null)
                {
                    Result.Result.Header.Report.CustomPopup = selectedPopup;
                    rangeResearchDbService.SaveReportHeader(Result.Result.Header);
                    Result.IsLoaded = false;
                }
            }

            // The filter dialog is re-enabled only when the popup is cleared.
            IsCustomFilterDialogAvailable = selectedPopup == null;
            SaveReport();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CustomFilterDialogWindowSelectedEntityChanged(Filter selectedFilter)
        {
            // Choosing a filter clears the popup; unlike the popup handler, the shown result's
            // header is left untouched.
            if (selectedFilter != null)
                CustomPopupDialog.Entity = null;

            IsCustomPopupDialogAvailable = selectedFilter == null;
            SaveReport();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanBuildReport()
        {
            // Build is enabled only with a game type, no current result and no build running. When
            // idle with a game type, exactly one of Build and Rebuild is enabled.
            if (!CanGameTypeChosen())
            {
                return false;
            }

            if (HasReportResult)
            {
                return false;
            }
            // A null BuildProgress means no build has started yet.
            return BuildProgress == null || (BuildProgress != null && !BuildProgress.IsWorking);
        }

        /// <summary>
        /// Если отчет не отображает загрузку или уже построен то его можно перестроить
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanRebuildReport()
        {
            // Mirror of CanBuildReport, but it requires an existing result.
            if (!CanGameTypeChosen())
                return false;

            if (!HasReportResult)
                return false;

            return BuildProgress == null || (BuildProgress != null && !BuildProgress.IsWorking);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopCmd()
        {
            // Cancels the token passed to the latest BuildReportAsync call.
            cts.Cancel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanStopCmd()
        {
            // Enabled only while a build is working and its result is not being saved.
            return (BuildProgress?.IsWorking ?? false) && !suppressReportRebuild;
        }
    }
}
