/*
 * Shows a player's cash-game hands as win graphs in up to four tabs, one per time window. The
 * constructor sorts the hands into buckets on a background task. Only after that task finishes are
 * the tabs built, on the UI dispatcher. The four lists are filled on the worker thread and read
 * only in InitializeTabs, so the order of these two steps keeps readers from seeing half-filled
 * lists. Each tab gets its own WinGraphReportViewModel over one bucket.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using MaterialDalronexDesign;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    public class CashGraphsByPeriods : MaterialTabControl
    {
        /// <summary>
        /// The style is looked up through Application.Current only on first use, which happens
        /// inside InitializeTabs on the dispatcher thread, not when the control is constructed.
        /// </summary>
        private readonly Lazy<System.Windows.Style> ManualPopupStyle = new Lazy<System.Windows.Style>(() => (System.Windows.Style)System.Windows.Application.Current.FindResource("ManualPopupStyle"));

        /// <summary>
        /// The buckets overlap: a hand is added to every window whose age limit it meets, so a
        /// recent hand appears in several lists.
        /// </summary>
        private List<ReportHandData> hands6MonthData;
        private List<ReportHandData> hands3MonthData;
        private List<ReportHandData> hands1MonthData;
        private List<ReportHandData> handsAlltimeData;

        public CashGraphsByPeriods(PlayerReportData graphData)
        {
            handsAlltimeData = new List<ReportHandData>();
            hands6MonthData = new List<ReportHandData>();
            hands3MonthData = new List<ReportHandData>();
            hands1MonthData = new List<ReportHandData>();
            // InitializeTabs is chained after the split through OnHandsDivided. The tab control
            // therefore starts empty and gets its tabs once the split has finished.
            Task.Factory.StartNew(() => DivideHandByMonth(graphData)).ContinueWith(OnHandsDivided);
        }

        private void DivideHandByMonth(PlayerReportData graphData)
        {
            // Holding graphData.LockObject while enumerating CashDatas keeps other code that uses
            // the same lock from changing the collection mid-loop.
            lock (graphData.LockObject)
                foreach (var handReport in graphData.CashDatas)
                {
                    TimeSpan dif = DateTime.Now - handReport.Date;
                    double daysDif = dif.TotalDays;

                    handsAlltimeData.Add(handReport);

                    // Ages are compared in whole days measured from DateTime.Now. For example, a
                    // hand 100 days old passes 182 but fails 92, so it goes only into all-time and
                    // six months. A hand 10 days old passes all three checks and lands in all four
                    // lists.
                    if (daysDif < 182)
                    {
                        hands6MonthData.Add(handReport);

                        if (daysDif < 92)
                        {
                            hands3MonthData.Add(handReport);

                            if (daysDif < 31)
                                hands1MonthData.Add(handReport);
                        }
                    }
                }
        }

        private void InitializeTabs()
        {
            Background = "#2c2c2c".ToBrush();
            Style = ManualPopupStyle.Value;
            MinWidth = 800;
            MinHeight = 600;

            // A tab is added only when its list has hands. Tabs appear in the order all time, six
            // months, three months, last month.
            if (handsAlltimeData.Count > 0)
            {
                WinGraphReportViewModel viewModel4 = new WinGraphReportViewModel(handsAlltimeData, false);
                var tabItem4 = new TabItem()
                {
                    Header = Properties.Common.AllTime,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl { Content = viewModel4 },
                        IRequireLoad = viewModel4
                    }.WithMargin(20, 20, 20, 20)
                };

                Items.Add(tabItem4);
            }

            if (hands6MonthData.Count > 0)
            {
                WinGraphReportViewModel viewModel2 = new WinGraphReportViewModel(hands6MonthData, false);
                var tabItem2 = new TabItem()
                {
                    Header = Properties.Common.SixMonths,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl { Content = viewModel2 },
                        IRequireLoad = viewModel2
                    }.WithMargin(20, 20, 20, 20)
                };

                Items.Add(tabItem2);
            }

            if (hands3MonthData.Count > 0)
            {
                WinGraphReportViewModel viewModel3 = new WinGraphReportViewModel(hands3MonthData, false);
                var tabItem3 = new TabItem()
                {
                    Header = Properties.Common.ThreeMonths,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl { Content = viewModel3 },
                        IRequireLoad = viewModel3
                    }.WithMargin(20, 20, 20, 20)
                };

                Items.Add(tabItem3);
            }

            if (hands1MonthData.Count > 0)
            {
                WinGraphReportViewModel viewModel1 = new WinGraphReportViewModel(hands1MonthData, false);
                var tabItem1 = new TabItem()
                {
                    Header = Properties.Common.LastMonth,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl { Content = viewModel1 },
                        IRequireLoad = viewModel1
                    }.WithMargin(20, 20, 20, 20)
                };

                Items.Add(tabItem1);
            }
        }

        private DispatcherOperation OnHandsDivided(Task task)
        {
            // Items, Background and Style belong to the control, so InitializeTabs is handed to
            // the dispatcher at Normal priority rather than run on the continuation's thread.
            return DispatcherHelper.Invoke(InitializeTabs, DispatcherPriority.Normal);
        }
    }
}
