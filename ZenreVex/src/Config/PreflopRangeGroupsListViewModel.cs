using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Poker.Entities;

namespace ZenreVex.Config
{
    /// <summary>
    /// The hand groups of the preflop diagram, in the order they are shown; GetModel returns them
    /// as a new list in the current order.
    /// </summary>
    public class PreflopRangeGroupsListViewModel : ObservableObject
    {
        public PreflopRangeGroupsListViewModel(List<PreflopRangeGroup> model)
        {
            Items = new ObservableCollection<PreflopRangeGroup>(model ?? new List<PreflopRangeGroup>());
        }

        public ObservableCollection<PreflopRangeGroup> Items { get; }

        public List<PreflopRangeGroup> GetModel()
        {
            return Items.ToList();
        }
    }
}
