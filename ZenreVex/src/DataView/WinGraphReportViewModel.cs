/*
 * Builds the win graph and its summary for a list of hands and reloads them whenever the graph
 * options change. The options view model starts from the saved configuration for cash or
 * tournament graphs. Each change is written back to the configuration before the graph is rebuilt.
 * Load does the work synchronously and LoadAsync runs it on the thread pool. GetGraph turns the
 * helper's computed data into a WinGraphViewModel.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    public class WinGraphReportViewModel : ObservableObject, IRequireLoad
    {
        public event Action ReloadRequested;

        public WinGraphReportViewModel(List<ReportHandData> graphPointDatas, Boolean isTourneysGraph)
        {
            // A null list fails at once; an empty list is accepted.
            if (graphPointDatas == null) throw new ArgumentNullException("graphPointDatas");

            this.graphPointDatas = graphPointDatas;
            this.isTourneysGraph = isTourneysGraph;

            WinGraphOptions = new WinGraphOptionsViewModel(ConfigWinGraphOptions.I.GetOptions(isTourneysGraph), isTourneysGraph, true, null);
            // Changes that leave no graph shown are neither saved nor reloaded. Otherwise the
            // options are saved, and if something has subscribed to ReloadRequested it handles the
            // reload; if not, the view model reloads itself.
            WinGraphOptions.PropertyChanged += async (_, __) =>
                {
                    var model = WinGraphOptions.GetModel();
                    if (!model.IsAnyGraphShown()) return;

                    ConfigWinGraphOptions.I.SetOptions(model, this.isTourneysGraph).Save();

                    // The event is read into a local once, so the null check and the call see the
                    // same delegate even if a handler is removed in between.
                    var reloadRequested = ReloadRequested;
                    if (reloadRequested != null) reloadRequested();
                    else await LoadAsync();
                };
        }

        #region Properties

        private readonly List<ReportHandData> graphPointDatas;
        private readonly Boolean isTourneysGraph;

        private Object summaryDetails;
        public Object SummaryDetails
        {
            get { return summaryDetails; }
            set { summaryDetails = value; RaisePropertyChanged("SummaryDetails"); }
        }

        private Boolean isLoading = true;
        public Boolean IsLoading
        {
            get { return isLoading; }
            set { isLoading = value; RaisePropertyChanged("IsLoading"); }
        }

        private Boolean isSummaryVisible = true;
        public Boolean IsSummaryVisible
        {
            get { return isSummaryVisible; }
            set { isSummaryVisible = value; }
        }

        private WinGraphOptionsViewModel winGraphOptions;
        public WinGraphOptionsViewModel WinGraphOptions 
        {
            get { return winGraphOptions; }
            set { winGraphOptions = value; }
        }

        private WinGraphViewModel graph;
        public WinGraphViewModel Graph 
        {
            get { return graph; }
            set { graph = value; RaisePropertyChanged("Graph"); }
        }
        #endregion

        public static WinGraphViewModel GetGraph(WinGraphOptions winGraphOptions, List<ReportHandData> graphPointDatas, out WinGraphSummary summary)
        {
            var WinGraphViewData = WinGraphHelper.GetWinGraphViewData(graphPointDatas, winGraphOptions, out summary, 1000);

            // The x axis spans 0 to the hand count. The amount range is used as computed for
            // big-blind and chip units. For any other unit it is divided by 100, so a computed
            // range of 0 to 2500 becomes 0 to 25.
            WinGraphViewModel graph = new WinGraphViewModel(
                WinGraphViewData.WinGraphPoints,
                WinGraphViewData.VerticalGridLines, 
                WinGraphViewData.HorizontalGridLines,
                Properties.Poker.Hand,
                winGraphOptions.AmountUnits.ToAbbreviation(),
                new Range(0, WinGraphViewData.HandsCount),
                winGraphOptions.AmountUnits == AmountUnits.BigBlind || winGraphOptions.AmountUnits == AmountUnits.Chip
                    ? WinGraphViewData.AmountRange
                    : WinGraphViewData.AmountRange.Divide(100.0),
                winGraphOptions
            );

            return graph;
        }

        public async Task LoadAsync()
        {
            await Task.Factory.StartNew(Load);
        }

        public void Load()
        {
            // IsLoading raises change notifications, so bound views can show a busy state while
            // the graph is rebuilt.
            IsLoading = true;

            WinGraphSummary winGraphSummary;
            Graph = GetGraph(WinGraphOptions.GetModel(), graphPointDatas, out winGraphSummary);
            SummaryDetails = winGraphSummary;

            IsLoading = false;
        }

        public void Reload()
        {
            Load();
        }
    }
}
