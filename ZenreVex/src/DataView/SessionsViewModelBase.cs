using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A list of sessions cut from the report hands of Psd, those meeting ReportDateRange shown.
    /// A hand auto-imported for one of the players asks for a refresh, which loads the list again.
    /// </summary>
    public abstract class SessionsViewModelBase : ObservableObject, ISessionsViewModel
    {
        private bool isLoading;
        private bool isRefreshRequired;

        protected SessionsViewModelBase()
        {
            RefreshCommand = new RelayCommand(Refresh, () => IsRefreshRequired);
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        public PlayerStatisticsData Psd { get; set; }

        public IPlayersProvider Players { get; set; }

        public ReportDateRange ReportDateRange { get; set; }

        public bool IsLoaded { get; set; }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsRefreshRequired
        {
            get => isRefreshRequired;
            set
            {
                isRefreshRequired = value;
                RaisePropertyChanged(nameof(IsRefreshRequired));
            }
        }

        public ICommand RefreshCommand { get; }

        /// <summary>
        /// Nothing is loaded before a player is chosen. The hands are copied under the statistics'
        /// lock, as imports add to them, and the sessions are cut off the calling thread.
        /// </summary>
        public async Task Load()
        {
            var psd = Psd;
            if (psd == null)
            {
                return;
            }

            IsLoading = true;
            List<ReportHandData> hands;
            lock (psd)
            {
                hands = psd.ReportHandDatas.ToList();
            }

            await Task.Run(() => LoadSessions(hands, psd));
            IsLoaded = true;
            IsLoading = false;
        }

        protected abstract void LoadSessions(List<ReportHandData> hands, PlayerStatisticsData psd);

        protected bool IsInDateRange(System.DateTime dateStarts, System.DateTime dateEnds)
        {
            return ReportDateRange == null || ReportDateRange.Intersects(dateStarts, dateEnds);
        }

        private void OnHandAutoImported(Hand hand)
        {
            if (Players != null && Players.GetPlayers().Any(x => x.Room == hand.Room && hand.FindPlayer(x.Nickname) != null))
            {
                IsRefreshRequired = true;
            }
        }

        private async void Refresh()
        {
            IsRefreshRequired = false;
            await Load();
        }

        public void Dispose()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Unsubscribe(OnHandAutoImported);
        }
    }
}
