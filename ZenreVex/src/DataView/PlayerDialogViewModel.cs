/*
 * Players are re-read and filtered when the dialog opens and on each change of SearchText. Aliases
 * are reloaded only on opening. A click on a player passes him straight to SelectedPlayersProvider
 * and closes the dialog, unless SelectMultiplePlayers is set: then clicks toggle CheckedPlayers
 * until Apply. SelectedPlayersProvider must be set before any selection, as every path calls it
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Chooses whose data a window shows: a player found by nickname among the players with hands
    /// (the most active first) or a saved alias. With SelectMultiplePlayers the players picked are
    /// gathered and applied together as an alias of them.
    /// </summary>
    public class PlayerDialogViewModel : ObservableObject
    {
        public const int MaxPlayersShown = 100;

        private bool isDialogOpened;
        private string searchText;
        private List<PlayerHandsData> players = new List<PlayerHandsData>();
        private List<PlayerAlias> aliases = new List<PlayerAlias>();

        public PlayerDialogViewModel()
        {
            SelectPlayerCommand = new RelayCommand<PlayerHandsData>(SelectPlayer);
            SelectAliasCommand = new RelayCommand<PlayerAlias>(SelectAlias);
        }

        public bool SelectMultiplePlayers { get; set; }

        public MultiplePlayerSelectionProvider SelectedPlayersProvider { get; set; }

        public bool IsDialogOpened
        {
            get => isDialogOpened;
            set
            {
                isDialogOpened = value;
                RaisePropertyChanged(nameof(IsDialogOpened));

                // Only opening resets: the picks are cleared and the lists reloaded, so closing
                // leaves them as they were until the next opening.
                if (value)
                {
                    CheckedPlayers.Clear();
                    UpdatePlayers();
                    Aliases = Workflow.Get<Repository<PlayerAlias>>()?.ListObjects.ToList() ?? new List<PlayerAlias>();
                }
            }
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                // Each change re-reads every player from the repository and filters again, with no
                // caching between changes.
                UpdatePlayers();
            }
        }

        public List<PlayerHandsData> Players
        {
            get => players;
            private set
            {
                players = value;
                RaisePropertyChanged(nameof(Players));
            }
        }

        public List<PlayerAlias> Aliases
        {
            get => aliases;
            private set
            {
                aliases = value;
                RaisePropertyChanged(nameof(Aliases));
            }
        }

        /// <summary>
        /// The players picked so far when several can be chosen.
        /// </summary>
        public ObservableCollection<NicknameRoom> CheckedPlayers { get; } = new ObservableCollection<NicknameRoom>();

        public RelayCommand<PlayerHandsData> SelectPlayerCommand { get; }

        public RelayCommand<PlayerAlias> SelectAliasCommand { get; }

        /// <summary>
        /// A new command is built on every read; it can run only while at least one player is
        /// checked.
        /// </summary>
        public ICommand ApplyCommand => new RelayCommand(Apply, () => CheckedPlayers.Count > 0);

        private void UpdatePlayers()
        {
            // Trimming makes text of only spaces empty, and empty or null text lets every player
            // through.
            var text = SearchText?.Trim();
            var all = Workflow.Get<PlayersRepository>()?.GetAllPlayers().ToList() ?? new List<PlayerHandsData>();
            // The match is a case-insensitive substring, so "ab" finds "Crabby". With 150 matches,
            // the 100 with the most hands are kept, the most active first.
            Players = all.Where(x => string.IsNullOrEmpty(text) || x.Player.Nickname.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderByDescending(x => x.HandsCount)
                .Take(MaxPlayersShown)
                .ToList();
        }

        private void SelectPlayer(PlayerHandsData player)
        {
            if (!SelectMultiplePlayers)
            {
                IsDialogOpened = false;
                SelectedPlayersProvider.SelectPlayer(player.Player);
                return;
            }

            // Remove returns false for a player not yet checked, so a click adds him and a second
            // click takes him off again.
            if (!CheckedPlayers.Remove(player.Player))
            {
                CheckedPlayers.Add(player.Player);
            }
        }

        private void SelectAlias(PlayerAlias alias)
        {
            IsDialogOpened = false;
            SelectedPlayersProvider.SelectAlias(alias);
        }

        /// <summary>
        /// One player picked is chosen as such; several make an unsaved alias named after them.
        /// </summary>
        private void Apply()
        {
            var checkedPlayers = CheckedPlayers.ToList();
            IsDialogOpened = false;
            if (checkedPlayers.Count == 1)
            {
                SelectedPlayersProvider.SelectPlayer(checkedPlayers[0]);
                return;
            }

            // Checks of "X" then "Y" give an alias named "X, Y" whose players keep that order.
            SelectedPlayersProvider.SelectAlias(new PlayerAlias { Name = string.Join(", ", checkedPlayers.Select(x => x.Nickname)), Players = checkedPlayers });
        }
    }
}
