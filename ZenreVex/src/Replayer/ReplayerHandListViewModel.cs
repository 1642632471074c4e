using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer.Helpers;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The hands the replayer steps through, in the order of the list it was opened from; choosing
    /// one raises HandChanged.
    /// </summary>
    public class ReplayerHandListViewModel : ObservableObject, IReplayerHandListNavigationObserver, IReplayerHandListNavigationStateProvider
    {
        private ReplayerHandListItem selectedItem;

        /// <summary>
        /// The hands are read from the database; the current hand is taken as it is, in its place
        /// when the list has it and at the top otherwise.
        /// </summary>
        public ReplayerHandListViewModel(List<HandIdViewProps> hands, Hand currentHand, string currentNickname)
        {
            var props = hands.GroupBy(x => x.HandId).ToDictionary(x => x.Key, x => x.First());
            Items = hands.Select(x => x.HandId).ToHandsFromDatabase(true, true)
                .Select(x => x.IdInDatabase == currentHand.IdInDatabase ? currentHand : x)
                .Select(x => CreateItem(x, x == currentHand ? currentNickname : props[x.IdInDatabase].ToHandViewProps(x).PlayerInFocus))
                .ToList();

            selectedItem = Items.FirstOrDefault(x => x.Hand == currentHand);
            if (selectedItem == null)
            {
                selectedItem = CreateItem(currentHand, currentNickname);
                Items.Insert(0, selectedItem);
            }
        }

        public event Action<ReplayerHandListItem> HandChanged;

        public List<ReplayerHandListItem> Items { get; }

        public ReplayerHandListItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (value == null || value == selectedItem)
                    return;

                selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
                HandChanged?.Invoke(value);
            }
        }

        public bool IsNextHandAvailable => Items.IndexOf(SelectedItem) < Items.Count - 1;

        public bool IsPreviousHandAvailable => Items.IndexOf(SelectedItem) > 0;

        public void OnPreviousHand()
        {
            SelectedItem = Items[Items.IndexOf(SelectedItem) - 1];
        }

        public void OnNextHand()
        {
            SelectedItem = Items[Items.IndexOf(SelectedItem) + 1];
        }

        private static ReplayerHandListItem CreateItem(Hand hand, string nickname)
        {
            ReplayerHandListItem item = ReplayerHandListItemHelper.Convert(hand, hand.Heroname);
            item.FocusedPlayer = hand.FindPlayer(nickname);
            return item;
        }
    }
}
