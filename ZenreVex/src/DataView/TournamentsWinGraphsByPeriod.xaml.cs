/*
 * Builds a tabbed control of tournament win graphs for all time and for the last 182, 92 and 31
 * days. The constructor starts SplitByPeriod on a task, which fills four nested tournament lists
 * and four nested hand lists. The continuation passes CreateTabs to DispatcherHelper.Invoke, which
 * styles the control and adds one tab per non-empty tournament list. The task writes the lists and
 * CreateTabs reads them only afterwards, in the continuation.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using MaterialDalronexDesign;

#endregion

namespace ZenreVex.DataView
{
    public class TournamentsWinGraphsByPeriod : MaterialTabControl
    {
        /// <summary>
        /// Resolved on the first CreateTabs call, not at construction; FindResource throws if the
        /// application has no ManualPopupStyle resource.
        /// </summary>
        private readonly Lazy<Style> ManualPopupStyle = new(() => (Style)Application.Current.FindResource("ManualPopupStyle"));
        private readonly DataModel.PlayerReportData playerReportData;

        /// <summary>
        /// Each period has one tournament list and one hand list. The Qm lists take every item, and
        /// the others are nested subsets filtered by age.
        /// </summary>
        private List<DataModel.PlayerTournamentSummary> tournamentsQmGraph = [];
        private List<DataModel.PlayerTournamentSummary> tournamentsSixMonthGraph = [];
        private List<DataModel.PlayerTournamentSummary> tournamentsThreeMonthGraph = [];
        private List<DataModel.PlayerTournamentSummary> tournamentsOneMonthGraph = [];

        private List<DataModel.ReportHandData> wonHandsQmGraph = [];
        private List<DataModel.ReportHandData> wonHandsSixMonthGraph = [];
        private List<DataModel.ReportHandData> wonHandsThreeMonthGraph = [];
        private List<DataModel.ReportHandData> wonHandsOneMonthGraph = [];

        /// <summary>
        /// The summaries are split by period off the UI thread, then the tabs are built.
        /// </summary>
        public TournamentsWinGraphsByPeriod(DataModel.PlayerReportData playerReportData, DataModel.PlayerTournamentSummaries playerTournamentSummaries)
        {
            this.playerReportData = playerReportData;
            // ContinueWith without options also runs when SplitByPeriod throws, and tabs are then
            // built from whatever the lists held at that point. The constructor returns before any
            // tab exists.
            Task.Factory.StartNew(() => SplitByPeriod(playerTournamentSummaries)).ContinueWith(OnSummariesLoaded);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitByPeriod(DataModel.PlayerTournamentSummaries playerTournamentSummaries)
        {
            foreach (var tournamentWonAmount in playerTournamentSummaries.GetAllSummariesSorted())
            {
                // Age in fractional days against DateTime.Now, which is read again for each item.
                // A start date in the future gives negative days and lands in all four lists.
                var days = (DateTime.Now - tournamentWonAmount.DateStart).TotalDays;

                tournamentsQmGraph.Add(tournamentWonAmount);

                // The tests nest because each period lies within the longer one: an item 100 days
                // old goes to all-time and six months only, and one 20 days old goes to all four.
                if (days < 182)
                {
                    tournamentsSixMonthGraph.Add(tournamentWonAmount);

                    if (days < 92)
                    {
                        tournamentsThreeMonthGraph.Add(tournamentWonAmount);

                        if (days < 31)
                        {
                            tournamentsOneMonthGraph.Add(tournamentWonAmount);
                        }
                    }
                }
            }

            // Hands use the same cut-offs applied to handData.Date, and each list keeps the order
            // that TourneysDatas yields.
            foreach (var handData in playerReportData.TourneysDatas)
            {
                var days = (DateTime.Now - handData.Date).TotalDays;

                wonHandsQmGraph.Add(handData);

                if (days < 182)
                {
                    wonHandsSixMonthGraph.Add(handData);

                    if (days < 92)
                    {
                        wonHandsThreeMonthGraph.Add(handData);

                        if (days < 31)
                        {
                            wonHandsOneMonthGraph.Add(handData);
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateTabs()
        {
            Background = "#2c2c2c".ToBrush();

            Style = ManualPopupStyle.Value;

            MinWidth = 800;
            MinHeight = 600;

            // A tab exists only when its period has tournaments. The hand count is not checked, so
            // a tab can get an empty hand list, while hands in a period with no tournaments get no
            // tab.
            if (tournamentsQmGraph.Count > 0)
            {
                // Each period gets its own view model, paired with its own two lists and using the
                // configured main currency. The same instance is both the view's DataContext and
                // the LoadingControl's IRequireLoad.
                var manyTournamentsWinGraphViewModel = new TournamentsWinGraphViewModel(
                    tournamentsQmGraph,
                    wonHandsQmGraph,
                    ConfigCurrencies.I.MainCurrency);

                Items.Add(new TabItem
                {
                    Header = Properties.Common.AllTime,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = manyTournamentsWinGraphViewModel
                        },
                        IRequireLoad = manyTournamentsWinGraphViewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            // Tabs appear in check order. Because the lists nest, an empty longer period means
            // every shorter period is empty too.
            if (tournamentsSixMonthGraph.Count > 0)
            {
                var manyTournamentsWinGraphViewModel = new TournamentsWinGraphViewModel(
                    tournamentsSixMonthGraph,
                    wonHandsSixMonthGraph,
                    ConfigCurrencies.I.MainCurrency);

                Items.Add(new TabItem
                {
                    Header = Properties.Common.SixMonths,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = manyTournamentsWinGraphViewModel
                        },
                        IRequireLoad = manyTournamentsWinGraphViewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (tournamentsThreeMonthGraph.Count > 0)
            {
                var manyTournamentsWinGraphViewModel = new TournamentsWinGraphViewModel(
                    tournamentsThreeMonthGraph,
                    wonHandsThreeMonthGraph,
                    ConfigCurrencies.I.MainCurrency);

                Items.Add(new TabItem
                {
                    Header = Properties.Common.ThreeMonths,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = manyTournamentsWinGraphViewModel
                        },
                        IRequireLoad = manyTournamentsWinGraphViewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (tournamentsOneMonthGraph.Count > 0)
            {
                var manyTournamentsWinGraphViewModel = new TournamentsWinGraphViewModel(
                    tournamentsOneMonthGraph,
                    wonHandsOneMonthGraph,
                    ConfigCurrencies.I.MainCurrency);

                Items.Add(new TabItem
                {
                    Header = Properties.Common.LastMonth,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = manyTournamentsWinGraphViewModel
                        },
                        IRequireLoad = manyTournamentsWinGraphViewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DispatcherOperation OnSummariesLoaded(Task obj)
        {
            // Ignores the finished task's state and returns the DispatcherOperation, which becomes
            // the continuation's result.
            return DispatcherHelper.Invoke(CreateTabs);
        }
    }
}
