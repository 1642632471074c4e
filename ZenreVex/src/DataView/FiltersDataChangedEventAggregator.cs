using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Forwards a player's statistics change as one data change per changed filter, keyed by the
    /// filter id.
    /// </summary>
    public class FiltersDataChangedEventAggregator : PlayerDataEventAggregator
    {
        public FiltersDataChangedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(OnPsdChanged);
        }

        private void OnPsdChanged(PsdChangedEventArgs e)
        {
            e.ChangedFiltersIds.ForEach(x => OnDataChanged(e.Player, x, e.GameType));
        }
    }
}
