using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// A built report shown as statistics: the report's popup profile, or its custom popup, over
    /// the summed stats of its players; a custom-filter report shows its one stat's popup. The
    /// data is loaded when the result is first selected, and again after IsLoaded is cleared.
    /// </summary>
    public class RangeReportResultViewModel : ObservableObject
    {
        private bool isSelected;
        private bool isLoaded;
        private StatisticsViewData statisticsViewData;
        private StatisticsViewContext statisticsViewContext;

        public RangeReportResultViewModel(RangeReportResult result)
        {
            Result = result;
        }

        public RangeReportResult Result { get; }

        public bool IsCustomStatMode => Result.Header.Report.IsCustomFilterReport;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));

                if (isSelected && !IsLoaded)
                    Load();
            }
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
            set
            {
                isLoaded = value;
                RaisePropertyChanged(nameof(IsLoaded));
            }
        }

        public StatisticsViewData StatisticsViewData
        {
            get { return statisticsViewData; }
            private set
            {
                statisticsViewData = value;
                RaisePropertyChanged(nameof(StatisticsViewData));
            }
        }

        public StatisticsViewContext StatisticsViewContext
        {
            get { return statisticsViewContext; }
            private set
            {
                statisticsViewContext = value;
                RaisePropertyChanged(nameof(StatisticsViewContext));
            }
        }

        /// <summary>
        /// A result without data (one read from its header only) reads its data from the reports
        /// table; a report with no stored data shows empty statistics.
        /// </summary>
        public void Load()
        {
            RangeReport report = Result.Header.Report;
            Result.Data = Result.Data ?? Workflow.Get<IRangeResearchDbService>().GetReportData(report.Id, report.GameTypeOptionId, null);
            GameTypeStatData data = Result.Data?.Data ?? new GameTypeStatData();

            StatisticsViewContext = new StatisticsViewContext
            {
                IsRangeResearchReport = true,
                IsRangeResearchSingleStatReport = IsCustomStatMode,
                RangeReseachReport = report,
                RangeResearchReportCustomFilter = report.CustomFilter,
                IsPreflopChartsRestricted = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor)?.IsSymmetric != true,
                PopupProfile = report.IsCustomPopupReport ? new PopupProfile { Popup = report.CustomPopup } : report.PopupProfileId.GetEntity<PopupProfile>()
            };
            StatisticsViewData = new StatisticsViewData
            {
                GameTypeOption = ConfigGameTypes.I.FindGameType(report.GameTypeOptionId),
                GameTypeStatData = data,
                HandsCount = data.HandsCount,
                StatData = IsCustomStatMode ? data.GetStatDataOrCreate(report.CustomFilter.Id) : null
            };

            IsLoaded = true;
        }
    }
}
