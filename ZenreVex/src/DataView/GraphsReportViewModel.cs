using MaterialDalronexDesign;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's win graphs by period, cash or tournament, drawn from the hands (and for
    /// tournaments the tournaments) that pass the report's filter in its date range.
    /// </summary>
    public class GraphsReportViewModel : ReportViewModel
    {
        private readonly TournamentInfoRepository tournamentInfoRepository;

        private MaterialTabControl graphs;

        public GraphsReportViewModel(bool isTourney, TournamentInfoRepository tournamentInfoRepository)
            : base(ReportTypes.Graphs, isTourney)
        {
            this.tournamentInfoRepository = tournamentInfoRepository;
        }

        public MaterialTabControl Graphs
        {
            get => graphs;
            set
            {
                graphs = value;
                RaisePropertyChanged(nameof(Graphs));
            }
        }

        /// <summary>
        /// The data is filtered off the UI thread; the graph tabs are controls, made back on it.
        /// </summary>
        public override void Update()
        {
            RunUpdate((psd, filter, dateRange, token) =>
            {
                var data = new PlayerStatisticsData { ReportHandDatas = WinningsReportViewModel.GetHands(psd, IsTourney, filter, dateRange, tournamentInfoRepository, token) };
                if (IsTourney)
                {
                    foreach (var tournament in TournamentsReportViewModel.GetTournaments(psd, filter, dateRange, tournamentInfoRepository, token))
                    {
                        data.TournamentSummaries.Summaries[tournament.Summary.TournamentId] = tournament.Summary;
                    }
                }
                return data;
            }, data => Graphs = IsTourney
                ? new TournamentsWinGraphsByPeriod(new PlayerReportData(data), data.TournamentSummaries)
                : new CashGraphsByPeriods(new PlayerReportData(data)));
        }
    }
}
