using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hands of a report or session as rows of the hands grid (HandsTabsWindow): each stored
    /// hand is read from the database and seen from the player the focused-player provider picks.
    /// </summary>
    public class HandsTabsViewModel : ObservableObject
    {
        private readonly List<ReportHandData> handDatas;
        private readonly IFocusedPlayerProvider focusedPlayerProvider;
        private readonly IEnumerable<NoteGroup> noteGroups;
        private readonly FilterGroup group;
        private bool isLoading;

        public HandsTabsViewModel(List<ReportHandData> handDatas, IFocusedPlayerProvider focusedPlayerProvider, IEnumerable<NoteGroup> noteGroups, FilterGroup group)
        {
            this.handDatas = handDatas;
            this.focusedPlayerProvider = focusedPlayerProvider;
            this.noteGroups = noteGroups;
            this.group = group;
            OpenCommand = new RelayCommand(Open);
        }

        public ObservableCollection<HandInTabsData> Hands { get; } = new ObservableCollection<HandInTabsData>();

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public ICommand OpenCommand { get; }

        /// <summary>
        /// Opens the hands window on these hands and loads them the first time.
        /// </summary>
        public void Open()
        {
            new HandsTabsWindow { DataContext = this }.Show();
            if (Hands.Count == 0)
                LoadAsync();
        }

        public async Task LoadAsync()
        {
            IsLoading = true;
            var byId = handDatas.GroupBy(x => x.HandId).ToDictionary(x => x.Key, x => x.First());
            List<Hand> hands = await Task.Run(() => handDatas.Select(x => x.HandId).ToHandsFromDatabase(true, true).ToList());
            Hands.Clear();
            foreach (Hand hand in hands)
                Hands.Add(CreateRow(hand, byId[hand.IdInDatabase]));
            IsLoading = false;
        }

        /// <summary>
        /// Amounts are in dollars for cash hands (the report keeps cents) and in chips for
        /// tournament hands; EvNetWon is the all-in adjusted result.
        /// </summary>
        public HandInTabsData CreateRow(Hand hand, ReportHandData handData)
        {
            double divider = handData.IsTourney ? 1d : 100d;
            string player = focusedPlayerProvider?.GetPlayerInFocus(hand);
            return new HandInTabsData
            {
                HandViewProps = HandViewProps.Create(hand).Player(player).Group(group).NoteGroups(noteGroups).Build(),
                NetWon = handData.AmountWon / divider,
                EvNetWon = (handData.AmountWon + handData.AllInEvDiff) / divider,
                Heroname = player,
            };
        }
    }
}
