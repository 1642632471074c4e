/*
 * View model for one cash session's details: dates, duration, winnings, a win graph and tabbed
 * hand lists, all taken from a CashSession by Model. RefreshCommand stays disabled until
 * IsRefreshRequired is set to true from outside; running it clears the flag, rebuilds the view
 * model state from the stored session, waits for the new graph to load and then publishes
 * CashSessionRefreshed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using Microsoft.Practices.Prism.PubSubEvents;

namespace ZenreVex.DataView
{
    public class CashSessionViewModel : ObservableObject
    {
        #region Fields

        private DateTime dateStarts;
        private DateTime dateEnds;
        private TimeSpan length;
        private WinningsData winningsData;
        private WinGraphReportViewModel graph;
        private HandsTabsViewModel hands;
        private bool isRefreshRequired;

        #endregion

        #region Properties

        public IPlayersProvider Players { get; private set; }

        public CashSession CashSession { get; private set; }

        public DateTime DateStarts
        {
            get { return dateStarts; }
            set
            {
                dateStarts = value;
                RaisePropertyChanged(nameof(DateStarts));
            }
        }

        public DateTime DateEnds
        {
            get { return dateEnds; }
            set
            {
                dateEnds = value;
                RaisePropertyChanged(nameof(DateEnds));
            }
        }

        public TimeSpan Length
        {
            get { return length; }
            set
            {
                length = value;
                RaisePropertyChanged(nameof(Length));
            }
        }

        public WinningsData WinningsData
        {
            get { return winningsData; }
            set
            {
                winningsData = value;
                RaisePropertyChanged(nameof(WinningsData));
            }
        }

        public WinGraphReportViewModel Graph
        {
            get { return graph; }
            set
            {
                graph = value;
                RaisePropertyChanged(nameof(Graph));
            }
        }

        public HandsTabsViewModel Hands
        {
            get { return hands; }
            set
            {
                hands = value;
                RaisePropertyChanged(nameof(Hands));
            }
        }

        public bool IsRefreshRequired
        {
            get { return isRefreshRequired; }
            set
            {
                isRefreshRequired = value;
                RaisePropertyChanged(nameof(IsRefreshRequired));
            }
        }

        public ICommand RefreshCommand { get; set; }
        #endregion

        public CashSessionViewModel(CashSession cashSession, IPlayersProvider players)
        {
            // The command is created before Model runs; the constructor builds the graph view
            // model without loading it, and only Refresh calls LoadAsync.
            RefreshCommand = new RelayCommand(Refresh, CanRefresh);
            Model(cashSession, players);
        }

        /// <summary>
        /// Order matters: CashSession and Players must be set before Hands is built, and Graph is
        /// replaced here so Refresh can load the new instance.
        /// </summary>
        private void Model(CashSession cashSession, IPlayersProvider players)
        {
            Players = players;
            CashSession = cashSession;
            // A new graph instance is created on every call, so anything bound to Graph is
            // notified of a fresh instance that is not yet loaded.
            Graph = new WinGraphReportViewModel(cashSession.HandDatas, false);
            DateStarts = cashSession.DateStarts;
            DateEnds = cashSession.DateEnds;
            WinningsData = cashSession.WinningsData;
            // Derived from the two dates rather than read from the session: a session from 10:00
            // to 11:30 gives a Length of 1:30.
            Length = cashSession.DateEnds - cashSession.DateStarts;
            // Hands get HandDatasCloned() while the graph gets HandDatas, and the player provider
            // wraps the Players assigned above; the last two arguments are null.
            Hands = new HandsTabsViewModel(cashSession.HandDatasCloned(), new HandList.FirstHitePlayerProvider(Players), null, null);
        }

        /// <summary>
        /// Declared async void, so exceptions from LoadAsync are not returned to whoever executes
        /// the command.
        /// </summary>
        private async void Refresh()
        {
            // Cleared first so CanRefresh returns false while the rebuild and the load are in
            // progress.
            IsRefreshRequired = false;
            Model(CashSession, Players);

            await Graph.LoadAsync();
            // Published only after the graph has finished loading, so subscribers receive the
            // refreshed instance with its data.
            Workflow.EventAggregator.GetEvent<CashSessionRefreshed>().Publish(this);
        }

        private bool CanRefresh()
        {
            return IsRefreshRequired;
        }
    }
}
