/*
 * Base view model for one report. It keeps the report's saved date range and filters in
 * ConfigReports, keyed by report type and the tournament flag. When either setting changes, the
 * date range dialog and the filter state call OnDateRangeSelected or OnReportFiltersStateChanged.
 * These save the setting, mark the report not updated and call the subclass's Update. RunUpdate is
 * the protected helper for building a report off the calling thread, and IsUpdating, IsUpdated and
 * IsUpdatingCanceled report its progress through change notifications.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
	public abstract class ReportViewModel : ObservableObject, IReportFiltersStateChangedObserver
	{
        /// <summary>
        /// Backing field for IsUpdating. RunUpdate sets it true when an update starts and false
        /// when the latest update finishes or is cancelled; an update replaced by a newer one
        /// leaves it alone.
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// Backing field for IsUpdated. The change handlers clear it before calling Update, and
        /// RunUpdate sets it once a result has been shown.
        /// </summary>
        private bool _isUpdated;

        public abstract void Update();

        /// <summary>
        /// Together with IsTourney, selects which saved date range and filters ConfigReports holds
        /// for this report.
        /// </summary>
        public ReportTypes Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public ReportDateRangeViewModel DateRangeDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// True when the latest update ended by cancellation; RunUpdate clears it at the start of
        /// each update.
        /// </summary>
        public bool IsUpdatingCanceled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Source of the most recent RunUpdate. RunUpdate compares its own source with this field
        /// to tell whether a newer update has replaced it, and CancelUpdating cancels it.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource;

        public bool IsTourney
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Statistics the report is built from. RunUpdate reads it once per update and uses an
        /// empty PlayerStatisticsData when it is null.
        /// </summary>
        public PlayerStatisticsData Psd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public bool IsUpdating
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isUpdating; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                _isUpdating = value;
                base.RaisePropertyChanged("IsUpdating");
            }
        }

        public bool IsUpdated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isUpdated; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                _isUpdated = value;
                base.RaisePropertyChanged("IsUpdated");
            }
        }

        public ReportFilterStateViewModel FilterState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

		/// <summary>
		/// The date range dialog starts from the report's saved range and applies a new one through
		/// OnDateRangeSelected; the filter state starts from the report's saved filters.
		/// </summary>
		protected ReportViewModel(ReportTypes type, bool isTourney)
		{
			Type = type;
			IsTourney = isTourney;
			Name = type.GetName();
			var dateRange = ConfigReports.I.GetDateRange(type, isTourney);
			DateRangeDialog = new ReportDateRangeViewModel { LastAppliedDateRange = dateRange };
			DateRangeDialog.SetModel(dateRange);
			DateRangeDialog.DateRangeChanged += OnDateRangeSelected;
			// Passes itself as the observer, so filter changes arrive in
			// OnReportFiltersStateChanged.
			FilterState = new ReportFilterStateViewModel(this, ConfigReports.I.GetLastFiltersInfo(type, isTourney));
		}

		/// <summary>
		/// Saves the new range before rebuilding, so the choice persists even if the update is
		/// later cancelled. An update that is still running (IsUpdated false) is cancelled first;
		/// the report is then marked not updated and rebuilt.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDateRangeSelected(ReportDateRange dateRangeType) {
			ConfigReports.I.SetDateRange(Type, dateRangeType, IsTourney);
			ConfigReports.I.Save();
			if (!IsUpdated) {
				CancelUpdating();
			}
            IsUpdated = false;
			Update();
		}

		/// <summary>
		/// Builds the report off the calling thread from the statistics, filter and date range it
		/// has now, and shows the result back on the calling thread. A new update cancels the one
		/// still running; a cancelled update shows nothing and leaves the report not updated.
		/// Without statistics the report is empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected async void RunUpdate<T>(Func<PlayerStatisticsData, ReportFilter, ReportDateRange, CancellationToken, T> build, Action<T> show) {
			// Psd, the filter and the range are read here, before the await, which fixes the
			// objects this run uses; later assignments affect only the next update.
			var psd = Psd ?? new PlayerStatisticsData();
			CancelUpdating();
			// The new source is stored before the work starts, so a later call can cancel this one
			// and the check below can see that it was replaced.
			var cancellationTokenSource = CancellationTokenSource = new CancellationTokenSource();
			var filter = FilterState.ActiveFilter ?? new ReportFilter();
			var dateRange = DateRangeDialog.LastAppliedDateRange;
			IsUpdatingCanceled = false;
			IsUpdating = true;
			T result = default(T);
			try {
				// Task.Run throws OperationCanceledException if the token is cancelled before the
				// work starts, and build may throw it when it observes the token. In either case
				// result stays default(T), and the checks below decide what happens.
				result = await Task.Run(() => build(psd, filter, dateRange, cancellationTokenSource.Token), cancellationTokenSource.Token);
			} catch (OperationCanceledException) {
			}
			// A newer update has taken over the report's state.
			if (cancellationTokenSource != CancellationTokenSource) {
				return;
			}
			// The update was cancelled but is still the latest one, so nothing is shown and
			// IsUpdated keeps its current value.
			if (cancellationTokenSource.IsCancellationRequested) {
				IsUpdatingCanceled = true;
				IsUpdating = false;
				return;
			}
			// IsUpdated is set only after show, so bindings see the report as updated once its
			// data is in place.
			show(result);
			IsUpdated = true;
			IsUpdating = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CancelUpdating() {
			// Does nothing before the first update, while the field is still null.
			CancellationTokenSource?.Cancel();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
			// Returns the enum name, for example "StackSizes", not Name.
			return Type.ToString();
		}

		/// <summary>
		/// Saves the filters whatever the value of requiresDataUpdate. When it is false, the report
		/// keeps its current data and no update starts; otherwise the method follows the same
		/// cancel, mark and rebuild order as OnDateRangeSelected.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool requiresDataUpdate = true)
		{
			ConfigReports.I.SetLastFiltersInfo(Type, IsTourney, state);
			ConfigReports.I.Save();
			if (requiresDataUpdate) {
				if (!IsUpdated) {
					CancelUpdating();
				}
				IsUpdated = false;
				Update();
			}
		}
	}
}
