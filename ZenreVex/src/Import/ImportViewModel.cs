/*
 * Runs manual import in two stages. First a light import loads hand histories from a chosen
 * directory, chosen files or another tracker's database; then statistics are built for unbuilt
 * hands, and after that for tournament summaries. Every command handler first passes
 * CheckPreconditions and then creates a new shared CancellationTokenSource. The light paths go
 * through ProcessImportStarted and then ProcessAfterImportLightStartedAsync, which either stops or
 * carries on into BuildStatsAsync. The bindable flags (IsImporting, IsStopped, IsImportCompleted,
 * IsStatsBuilt and others) are set during a run and recomputed from the database by
 * ProcessAfterImportFinish, which the command predicates read.
 */
using Common;
using Common.Helpers;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.Extensions;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Properties;
using ZenreVex.Telemetry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Import
{
	public class ImportViewModel : ObservableObject
	{
		private bool _profileSwitchInProgress = false;
		/// <summary>
		/// Set to true only while ImportFromDirectoryExecute scans the chosen folder. IsNotReadOnly
		/// reads it, so every command's predicate turns false during the scan.
		/// </summary>
		private bool _isReadOnly = false;

		/// <summary>
		/// Static, so it is shared by every instance. Each command run replaces it with a new
		/// source, and StopCommand cancels whichever source was created last.
		/// </summary>
		public static CancellationTokenSource _cancellationTokenSource;

		private ProgressViewModel _buildStatsProgress;
		private ProgressViewModel _lightImportProgress;
		private bool _isStatsBuilt;
		private bool _isDatabaseEmpty;
		private bool _isImporting;
		private bool _hasBuiltStatistics;
		private bool _isImportCompleted;
		private string _lightImportProgressResult;
		private string _buildStatsProgressResult;
		private bool _isStopped;
		private bool _isLightImporting;
		private bool _isBuildingStatistics;
		private bool _allowStopCommand;
		private string _importPeriod;
		private List<string> _availableImportPeriods;

		/// <summary>
		/// Joins the localized "last" root, its numeric suffix for the count, the count itself, and
		/// the lower-cased month root with its own suffix. The suffixes come from LanguageHelper,
		/// so the wording changes with the configured language and the number.
		/// </summary>
		private string GetLastMonthsText(int months)
		{
			return string.Format("{0}{1} {2} {3}{4}", Properties.Common.LastRoot, LanguageHelper.GetNumericSuffix(months, NumericStringKeys.Last, ConfigLanguage.I.Language), months, Properties.Common.MonthRoot.ToLower(), LanguageHelper.GetNumericSuffix(months, NumericStringKeys.Months, ConfigLanguage.I.Language));
		}

		/// <summary>
		/// The periods offered are all hands, then the last 1 to 12 months, so a period's position
		/// is its number of months (see ImportPeriod).
		/// </summary>
		public ImportViewModel()
		{
			AvailableImportPeriods = new List<string> { Properties.Common.All };

			// Items 1 to 12 sit at list positions 1 to 12, so position n means the last n months.
			for (var months = 1; months <= 12; months++)
			{
				AvailableImportPeriods.Add(GetLastMonthsText(months));
			}

			var lastMonthsToImport = ConfigImport.I.LastMonthsToImport;
			// A saved index outside 0 to 12 falls back to position 0, all hands. For example, a
			// stored 15 or -1 selects the first entry.
			_importPeriod = AvailableImportPeriods[lastMonthsToImport >= 0 && lastMonthsToImport < AvailableImportPeriods.Count ? lastMonthsToImport : 0];

			// The commands are created first. ProcessAfterImportFinish then fills the flags from
			// the database, so the command predicates see real state from the start.
			InitImport();
			ProcessAfterImportFinish();
		}

		public event Action FirstLightImportStarted;

		public event Action NotFirstLightImportStarted;

		public event Action BuildStatsAfterLightImportStarted;

		public event Action BuildStatsWithoutLightImportStarted;

		public ProgressViewModel BuildStatsProgress
		{
			get => _buildStatsProgress;
			set
			{
				_buildStatsProgress = value;
				RaisePropertyChanged(nameof(BuildStatsProgress));
			}
		}

		public ProgressViewModel LightImportProgress
		{
			get => _lightImportProgress;
			set
			{
				_lightImportProgress = value;
				RaisePropertyChanged(nameof(LightImportProgress));
			}
		}

		public bool IsStatsBuilt
		{
			get => _isStatsBuilt;
			set
			{
				_isStatsBuilt = value;
				RaisePropertyChanged(nameof(IsStatsBuilt));
			}
		}

		/// <summary>
		/// Acts only when the value changes, so repeated assignments never subscribe a handler
		/// twice. While the database is empty, the view model listens for auto-imported hands and
		/// summaries; once it is no longer empty, both handlers are removed.
		/// </summary>
		public bool IsDatabaseEmpty
		{
			get => _isDatabaseEmpty;
			set
			{
				if (_isDatabaseEmpty != value)
				{
					_isDatabaseEmpty = value;

					if (_isDatabaseEmpty)
					{
						Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
						Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Subscribe(OnTournamentSummaryAutoImported);
					}
					else
					{
						Workflow.EventAggregator.GetEvent<HandAutoImported>().Unsubscribe(OnHandAutoImported);
						Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Unsubscribe(OnTournamentSummaryAutoImported);
					}

					RaisePropertyChanged(nameof(IsDatabaseEmpty));
				}
			}
		}

		/// <summary>
		/// Setting IsDatabaseEmpty to false here also unsubscribes this handler and its sibling, so
		/// only the first auto-imported item after an empty state flips the flags.
		/// </summary>
		private void OnHandAutoImported(Hand hand)
		{
			IsDatabaseEmpty = false;
			HasBuiltStatistics = true;
		}

		private void OnTournamentSummaryAutoImported(TournamentSummaryParseData tournamentSummaryParseData)
		{
			IsDatabaseEmpty = false;
			HasBuiltStatistics = true;
		}

		public bool IsImporting
		{
			get => _isImporting;
			set
			{
				_isImporting = value;
				RaisePropertyChanged(nameof(IsImporting));
			}
		}

		public bool HasBuiltStatistics
		{
			get => _hasBuiltStatistics;
			set
			{
				_hasBuiltStatistics = value;
				RaisePropertyChanged(nameof(HasBuiltStatistics));
			}
		}

		public bool IsImportCompleted
		{
			get => _isImportCompleted;
			set
			{
				_isImportCompleted = value;
				RaisePropertyChanged(nameof(IsImportCompleted));
			}
		}

		public string LightImportProgressResult
		{
			get => _lightImportProgressResult;
			set
			{
				_lightImportProgressResult = value;
				RaisePropertyChanged(nameof(LightImportProgressResult));
			}
		}

		public string BuildStatsProgressResult
		{
			get => _buildStatsProgressResult;
			set
			{
				_buildStatsProgressResult = value;
				RaisePropertyChanged(nameof(BuildStatsProgressResult));
			}
		}

		public bool IsStopped
		{
			get => _isStopped;
			set
			{
				_isStopped = value;
				RaisePropertyChanged(nameof(IsStopped));
			}
		}

		public bool IsLightImporting
		{
			get => _isLightImporting;
			set
			{
				_isLightImporting = value;
				RaisePropertyChanged(nameof(IsLightImporting));
			}
		}

		public bool IsBuildingStatistics
		{
			get => _isBuildingStatistics;
			set
			{
				_isBuildingStatistics = value;
				RaisePropertyChanged(nameof(IsBuildingStatistics));
			}
		}

		public bool AllowStopCommand
		{
			get => _allowStopCommand;
			set
			{
				_allowStopCommand = value;
				RaisePropertyChanged(nameof(AllowStopCommand));
			}
		}

		/// <summary>
		/// A changed value is persisted as its position in AvailableImportPeriods (0 for all, n for
		/// the last n months). The field and the notification are updated even when nothing is
		/// saved.
		/// </summary>
		public string ImportPeriod
		{
			get => _importPeriod;
			set
			{
				if (value != _importPeriod && !_profileSwitchInProgress)
				{
					ConfigImport.I.LastMonthsToImport = AvailableImportPeriods.IndexOf(value);
					ConfigImport.I.Save();
				}
				_importPeriod = value;
				RaisePropertyChanged(nameof(ImportPeriod));
			}
		}

		/// <summary>
		/// Reads the saved index, not _importPeriod. 0 gives DateTime.MinValue, which
		/// BuildStatsAsync treats as "no date filter". An index of 3 gives the current local time
		/// minus three months.
		/// </summary>
		public DateTime MinDatePlayedToImport
		{
			get
			{
				if (ConfigImport.I.LastMonthsToImport == 0)
				{
					return DateTime.MinValue;
				}

				return DateTime.Now.AddMonths(-ConfigImport.I.LastMonthsToImport);
			}
		}

		public List<string> AvailableImportPeriods
		{
			get => _availableImportPeriods;
			set => _availableImportPeriods = value;
		}

		/// <summary>
		/// All predicates also require IsNotReadOnly. Clearing needs built statistics in a
		/// non-empty database; building needs a non-empty database whose statistics are not fully
		/// built; stopping needs an existing token source, AllowStopCommand and a running import.
		/// </summary>
		private void InitImport()
		{
			ImportFromDirectoryCommand = new RelayCommand(ImportFromDirectoryExecute, IsNotReadOnly);
			ImportFromFilesCommand = new RelayCommand(ImportFromFilesExecute, IsNotReadOnly);

			ClearStatsCommand = new RelayCommand(ClearStats, () => HasBuiltStatistics && !IsImporting && !IsDatabaseEmpty && IsNotReadOnly());
			BuildStatsCommand = new RelayCommand(BuildStatsCommandExecute, () => !IsStatsBuilt && !IsImporting && IsNotReadOnly() && !IsDatabaseEmpty);
			StopCommand = new RelayCommand(() =>
			{
				_cancellationTokenSource.Cancel();
			}, () => _cancellationTokenSource != null && AllowStopCommand && IsImporting && IsNotReadOnly());
		}

		public ICommand ImportFromDirectoryCommand
		{
			get;
			set;
		}

		public ICommand ImportFromFilesCommand
		{
			get;
			set;
		}

		/// <summary>
		/// Expression-bodied, so each read of the property constructs a new RelayCommand.
		/// </summary>
		public ICommand ImportFromSideDatabaseCommand => new RelayCommand(ImportFromSideDatabaseExecute, IsNotReadOnly);

		public ICommand BuildStatsCommand
		{
			get;
			set;
		}

		public ICommand ClearStatsCommand
		{
			get;
			set;
		}

		public ICommand StopCommand
		{
			get;
			set;
		}

		/// <summary>
		/// The folder dialog runs on a task. The scan covers all subdirectories, and an import
		/// starts only when at least one file has a supported format. If listing or checking
		/// throws, the exception is logged, hasSupportedFiles stays false and nothing is imported.
		/// </summary>
		public async void ImportFromDirectoryExecute()
		{
			if (!CheckPreconditions())
			{
				return;
			}

			string dir = await Task.Factory.StartNew(() => Workflow.Get<IFileDialogs>().ChooseDirectory());

			if (dir != null)
			{
				string[] files = null;
				bool hasSupportedFiles = false;

				try
				{
					_isReadOnly = true;

					files = await Task.Run(() => Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
					hasSupportedFiles = await Task.Run(() => files.Any(HhFileFormatHelper.HasSupportedHhFileFormat));
				}
				catch (Exception exception)
				{
					LogSessions.Import.LogException("in ImportViewModel.ImportFromDirectoryExecute", exception);
				}
				finally
				{
					// Resetting in finally re-enables the commands even if the scan threw.
					_isReadOnly = false;
				}

				if (hasSupportedFiles)
				{
					await ImportHandsFromDirectoryAsync(dir, (_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport, files);
				}
			}
		}

		/// <summary>
		/// Returns before any token source is created if the dialog yields null or no files. The
		/// chosen files are filtered to hand-history extensions before import.
		/// </summary>
		public async void ImportFromFilesExecute()
		{
			if (!CheckPreconditions())
			{
				return;
			}

			var files = await Task.Factory.StartNew(() => Workflow.Get<IFileDialogs>().ChooseFiles(true, FileDialogHelper.HandHistoryFilter));

			if (files == null || !files.Any())
			{
				return;
			}

			await ImportLightFromFilesAsync(files.WithHandHistoryFilesExtensions(), (_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport);
		}

		public async void ImportFromSideDatabaseExecute()
		{
			if (!CheckPreconditions())
			{
				return;
			}

			// The dialog is seeded with the saved side connection, or a new ServerConnection when
			// none is saved. Import proceeds only with a connection and a non-blank database name.
			var sideTrackerDatabaseSettings = Workflow.Get<IDatabaseDialogService>().ShowDialog(ConfigAutoImport.I.SideServerConnection ?? new ServerConnection(), DatabaseTypesHelper.AllDatabaseTypes, null, false, false, new DatabaseFilterImport());

			if (sideTrackerDatabaseSettings != null && sideTrackerDatabaseSettings.ServerConnection != null && !string.IsNullOrWhiteSpace(sideTrackerDatabaseSettings.DatabaseName))
			{
				await ImportHandsFromSideDatabaseAsync(sideTrackerDatabaseSettings.ServerConnection, sideTrackerDatabaseSettings.DatabaseName, MinDatePlayedToImport, (_cancellationTokenSource = new CancellationTokenSource()).Token);
			}
		}

		/// <summary>
		/// Skips the light import and goes straight to building statistics for what is already in
		/// the database.
		/// </summary>
		public async void BuildStatsCommandExecute()
		{
			if (!CheckPreconditions())
			{
				return;
			}

			// Raised directly, as the other three events: ImportAnimatedCardsView, placed in
			// ImportView, handles them once loaded.
			BuildStatsWithoutLightImportStarted();

			await BuildStatsAsync((_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport);
		}

		/// <summary>
		/// The three checks run in order and stop at the first failure, so later dialogs are not
		/// shown once an earlier one is declined.
		/// </summary>
		private bool CheckPreconditions()
		{
			if (!ImportProfilesDialogService.ShowDialogIfRequired())
			{
				return false;
			}

			if (!CheckLightImportConsistency())
			{
				return false;
			}

			if (!CheckPlayerPdiConsistency())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// An empty database is marked consistent without asking. Otherwise only a Yes answer
		/// continues; No and Cancel both abort.
		/// </summary>
		private bool CheckLightImportConsistency()
		{
			if (DatabaseService.IsHandHistoryConstistent)
			{
				return true;
			}

			if (DatabaseService.IsDatabaseEmpty())
			{
				DatabaseService.IsHandHistoryConstistent = true;

				return true;
			}

			return Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.LighImportConsistencyWarning, false) == MessageBoxResult.Yes;
		}

		/// <summary>
		/// With no built hands, the flag is marked consistent and no dialog appears. With built
		/// hands, the user must answer Yes to go on.
		/// </summary>
		private bool CheckPlayerPdiConsistency()
		{
			if (DatabaseService.IsPlayersPdiConsistent)
			{
				return true;
			}
			else
			{
				if (new UnbuiltHandsProvider().HasBuiltHands())
				{
					if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.BuildStatsConsistencyError, true) == MessageBoxResult.Yes)
					{
						return true;
					}
				}
				else
				{
					DatabaseService.IsPlayersPdiConsistent = true;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The directory is saved as the last used one before importing. Files passed in from the
		/// scan are filtered; when that gives null, HandsFromFilesProvider.GetHhFiles lists the
		/// directory instead.
		/// </summary>
		private async Task ImportHandsFromDirectoryAsync(string directory, CancellationToken cancellationToken, DateTime minDatePlayed, string[] files = null)
		{
			ConfigImport.I.LastImportDirectory = directory;
			ConfigImport.I.Save();

			await ImportLightFromFilesAsync(files.WithHandHistoryFilesExtensions() ?? HandsFromFilesProvider.GetHhFiles(directory), cancellationToken, minDatePlayed);
		}

		/// <summary>
		/// The event chosen depends on whether the database was empty before this run. The progress
		/// view model is attached before the observer is notified. WaitLoadingPlayers blocks while
		/// a progressless "loading players" description is shown; only then does the description
		/// switch to loading hand histories and the observer get OnStarted.
		/// </summary>
		private void ProcessImportStarted(LightImportObserver lightImportObserver)
		{
			if (!IsDatabaseEmpty)
			{
				NotFirstLightImportStarted();
			}
			else
			{
				FirstLightImportStarted();
			}

			Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
			IsLightImporting = true;
			StartImport();
			LightImportProgress = new ProgressViewModel(lightImportObserver);
			lightImportObserver.OnPreviewStarted();
			lightImportObserver.PerformingProgresslessOperation = true;
			lightImportObserver.CurrentOperationDescription = Properties.MainWindow.LoadingPlayersBaseStats;
			lightImportObserver.OnOperationChanged();
			Workflow.Get<PlayersBaseStatsRepository>().WaitLoadingPlayers();
			lightImportObserver.CurrentOperationDescription = Properties.MainWindow.LoadingHandHistoriesIntoDb;
			lightImportObserver.OnOperationChanged();
			lightImportObserver.OnStarted();
		}

		private async Task ImportHandsFromSideDatabaseAsync(ServerConnection sc, string databaseName, DateTime minDatePlayed, CancellationToken cancellationToken)
		{
			var lightImportObserver = new LightImportObserver();
			ProcessImportStarted(lightImportObserver);

			// The side tracker service is created on a task, and its tracker kind is sent with the
			// telemetry event.
			var iSideTrackerDbService = await Task.Factory.StartNew(() => SideTrackersHelper.GetSideTrackerService(sc, databaseName));

			Telemetric.Main.TrackEvent(TeleEvents.ImportFromSideDatabaseStarted, new Dictionary<string, string>
			{
				{TeleProperties.SideTrackerDatabase, SideTrackersHelper.GetSideTracker(iSideTrackerDbService)}
			});

			// A failure in the import is logged and not rethrown, so
			// ProcessAfterImportLightStartedAsync still runs and the flags are reset.
			try
			{
				await Task.Factory.StartNew(() => ImportHelper.ImportLightFromHh(iSideTrackerDbService.GetAllHands(minDatePlayed), cancellationToken, lightImportObserver, minDatePlayed));
			}
			catch (Exception exception)
			{
				LogSessions.Import.LogException("in ImportViewModel.ImportHandsFromSideDatabaseAsync", exception);
			}

			await ProcessAfterImportLightStartedAsync(lightImportObserver, cancellationToken, minDatePlayed);
		}

		private async Task ImportLightFromFilesAsync(IEnumerable<string> files, CancellationToken cancellationToken, DateTime minDatePlayed)
		{
			// A null list is logged as a warning and returns before ProcessImportStarted, so no
			// flags or events change.
			if (files == null)
			{
				LogSessions.Import.LogExceptionUnique("files == null in ImportLightFromFilesAsync", null, null, Level.Warning);
				return;
			}

			var lightImportObserver = new LightImportObserver();
			ProcessImportStarted(lightImportObserver);

			// Counting enumerates the sequence on a task. Setting the flag to false afterwards
			// switches the observer to determinate progress over that count.
			lightImportObserver.FilesToImportCount = await Task.Run(() => files.Count());
			lightImportObserver.PerformingProgresslessOperation = false;

			try
			{
				await Task.Factory.StartNew(() => ImportHelper.ImportLightFromFiles(files, cancellationToken, lightImportObserver, minDatePlayed));
			}
			catch (Exception exception)
			{
				LogSessions.Import.LogException("in ImportViewModel.ImportLightFromFilesAsync", exception);
			}

			await ProcessAfterImportLightStartedAsync(lightImportObserver, cancellationToken, minDatePlayed);
		}

		/// <summary>
		/// The summary line joins the observer's progress details with elapsed time as hh:mm:ss. On
		/// cancellation, statistics are not built: the run is marked stopped, the flags are
		/// recomputed and the command predicates re-queried. Otherwise building continues with the
		/// same token and minimum date.
		/// </summary>
		private async Task ProcessAfterImportLightStartedAsync(LightImportObserver lightImportObserver, CancellationToken cancellationToken, DateTime minDatePlayed)
		{
			LightImportProgressResult = Properties.MainWindow.LoadingHandHistories + ": " + lightImportObserver.ProgressDetails + ", " + lightImportObserver.ElapsedTime.ToString(@"hh\:mm\:ss");

			IsLightImporting = false;
			if (cancellationToken.IsCancellationRequested)
			{
				BuildStatsProgressResult = null;
				IsStopped = true;
				IsImporting = false;
				ProcessAfterImportFinish();
				CommandManager.InvalidateRequerySuggested();

				// Published on a background task that is not awaited, so subscribers run off the
				// calling thread.
				Task.Factory.StartNew(() => Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(null));
			}
			else
			{
				BuildStatsAfterLightImportStarted();
				await BuildStatsAsync(cancellationToken, minDatePlayed);
			}
		}

		/// <summary>
		/// Called at the start of both light import and building, so after a light import it runs
		/// twice in one run.
		/// </summary>
		private void StartImport()
		{
			IsImporting = true;
			IsStopped = false;
			IsImportCompleted = false;
		}

		/// <summary>
		/// Clears statistics only after a Yes answer, then recomputes the flags so the build and
		/// clear commands reflect the result.
		/// </summary>
		private void ClearStats()
		{
			if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.AreYouSureClearStats, false) == MessageBoxResult.Yes)
			{
				UnbuiltHandsProvider.ClearAllStatistics();
				ProcessAfterImportFinish();
			}
		}

		/// <summary>
		/// Also called after a light import, so ManualImportStarted is published a second time in
		/// that run. Hand counting uses the date overload only when a minimum date is set, and the
		/// same choice picks which unbuilt hands are passed to ImportHelper.BuildStats.
		/// </summary>
		public async Task BuildStatsAsync(CancellationToken cancellationToken, DateTime minDatePlayed)
		{
			Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
			StartImport();
			IsBuildingStatistics = true;

			var unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
			var unbuiltTournamentSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();

			using (var observer = new BuildStatsWorkerObserver())
			{
				BuildStatsProgress = new ProgressViewModel(observer);

				observer.OnPreviewStarted();
				observer.PerformingProgresslessOperation = true;

				if (minDatePlayed == DateTime.MinValue)
				{
					observer.HandsCountToImport = await Task.Factory.StartNew(() => unbuiltHandsProvider.GetUnbuiltHandsCount());
				}
				else
				{
					observer.CurrentOperationDescription = Properties.MainWindow.CountingHandsUpToDate;
					// Stop stays disabled while counting hands up to the date, and is enabled
					// again once the count returns.
					AllowStopCommand = false;
					observer.HandsCountToImport = await Task.Factory.StartNew(() => unbuiltHandsProvider.GetUnbuiltHandsCount(minDatePlayed));
					AllowStopCommand = true;
				}

				observer.PerformingProgresslessOperation = false;
				observer.CurrentOperationDescription = Properties.MainWindow.BuildStatsOperationDescription;

				observer.PerformingProgresslessOperation = true;
				observer.CurrentOperationDescription = Properties.MainWindow.PreparingDatabase;

				// The progress bar stays progressless during database preparation until the first
				// hand is handled, then switches back to the build description.
				observer.FirstItemHandled += () =>
				{
					observer.PerformingProgresslessOperation = false;
					observer.CurrentOperationDescription = Properties.MainWindow.BuildStatsOperationDescription;
				};

				// A failure in building is logged and not rethrown, so the result text and the
				// flag reset below still run.
				try
				{
					await Task.Factory.StartNew(() => ImportHelper.BuildStats(minDatePlayed == DateTime.MinValue ? unbuiltHandsProvider.GetUnbuiltHands() : unbuiltHandsProvider.GetUnbuiltHands(minDatePlayed), cancellationToken, observer));
				}
				catch (Exception exception)
				{
					LogSessions.Import.LogException("in ImportViewModel.BuildStatsAsync", exception);
				}

				// Summaries are processed only if not cancelled and some remain unbuilt. The
				// filter keeps summaries whose StartDate is on or after the minimum date, or all
				// of them when no date is set.
				if (!cancellationToken.IsCancellationRequested && unbuiltTournamentSummariesProvider.HasAnyUnbuiltSummaries())
				{
					observer.OnPreviewStarted();
					observer.OnStarted();
					observer.CurrentOperationDescription = Properties.MainWindow.ProcessingTournamentSummaries;

					await Task.Run(() => TournamentSummariesImportHelper.ImportSummaries(unbuiltTournamentSummariesProvider.GetUnbuiltSummaries().Where(x =>
					{
						if (minDatePlayed == DateTime.MinValue || x.Data.StartDate >= minDatePlayed)
						{
							return true;
						}

						return false;
					}), cancellationToken, observer));

					observer.OnCompleted();
				}

				if (cancellationToken.IsCancellationRequested)
				{
					IsStopped = true;
				}
				else
				{
					IsImportCompleted = true;
				}

				// For 1200 hands at a rounded speed of 400 over three seconds, this reads:
				// building label, "1200" with the hands label, "400" with the hands-per-second
				// label, "00:00:03".
				BuildStatsProgressResult = string.Format("{0}: {1} {2}, {3} {4}, {5}", Properties.MainWindow.BuildingStatistics, observer.HandsProcessedCount, Properties.MainWindow.Hands, observer.Speed.Rounded(), Properties.MainWindow.HandsPerSecond, observer.ElapsedTime.ToString(@"hh\:mm\:ss"));

				// The summaries line is added only when at least one summary was built.
				if (observer.TournamentSummariesBuilt > 0)
				{
					BuildStatsProgressResult += string.Format("\n{0} {1}", observer.TournamentSummariesBuilt, Properties.MainWindow.TournamentSummariesProcessed);
				}

				IsBuildingStatistics = false;
				IsImporting = false;
				ProcessAfterImportFinish();
				CommandManager.InvalidateRequerySuggested();

				Task.Factory.StartNew(() => Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(null));
			}
		}

		/// <summary>
		/// IsStatsBuilt is true only for a non-empty database with no unbuilt hands or summaries.
		/// HasBuiltStatistics is true if any hand or summary is built.
		/// </summary>
		private void ProcessAfterImportFinish()
		{
			var unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
			var unbuiltTournamentSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();

			IsDatabaseEmpty = DatabaseService.IsDatabaseEmpty();

			IsStatsBuilt = !IsDatabaseEmpty && ! unbuiltHandsProvider.HasUnbuiltHands() && ! unbuiltTournamentSummariesProvider.HasAnyUnbuiltSummaries();
			HasBuiltStatistics = unbuiltHandsProvider.HasBuiltHands() || unbuiltTournamentSummariesProvider.HasAnyBuiltSummary();

			// A completed run keeps IsImportCompleted only if everything is built. For example, a
			// three-month build that leaves older hands unbuilt makes IsStatsBuilt false, which
			// clears IsImportCompleted.
			if (IsImportCompleted)
			{
				IsImportCompleted = IsStatsBuilt;
			}
		}

		private bool IsNotReadOnly()
		{
			return !_isReadOnly;
		}
	}
}
