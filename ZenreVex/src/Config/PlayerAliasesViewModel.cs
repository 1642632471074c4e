using System.Collections.Generic;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// The saved player aliases (Repository&lt;PlayerAlias&gt;): a new one is made of the players
    /// applied in the player dialog and saved under the name given; a saved one can be deleted.
    /// </summary>
    public class PlayerAliasesViewModel : ObservableObject, IPlayerDialogObserver
    {
        PlayerAlias selectedAlias;
        PlayerAlias newAlias;

        public PlayerAliasesViewModel()
        {
            PlayerDialog = new PlayerDialogViewModel { SelectMultiplePlayers = true, SelectedPlayersProvider = new MultiplePlayerSelectionProvider(this) };
        }

        static Repository<PlayerAlias> AliasRepository => Workflow.GetOrThrow<Repository<PlayerAlias>>();

        public PlayerDialogViewModel PlayerDialog { get; }

        public List<PlayerAlias> Aliases => AliasRepository.ListObjects;

        public PlayerAlias SelectedAlias
        {
            get { return selectedAlias; }
            set
            {
                selectedAlias = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(SelectedAliasPlayers));
            }
        }

        public List<NicknameRoom> SelectedAliasPlayers => SelectedAlias?.Players;

        /// <summary>
        /// The alias of the players applied in the player dialog, not saved yet.
        /// </summary>
        public PlayerAlias NewAlias
        {
            get { return newAlias; }
            private set
            {
                newAlias = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(NewAliasPlayers));
            }
        }

        public List<NicknameRoom> NewAliasPlayers => NewAlias?.Players;

        /// <summary>
        /// Saves the new alias under a name no saved alias has, since an alias's file is named after
        /// it.
        /// </summary>
        public ICommand SaveNewAliasCommand => new RelayCommand(SaveNewAlias, () => NewAlias != null && !string.IsNullOrWhiteSpace(NewAlias.Name) && AliasRepository.GetByName(NewAlias.Name) == null);

        public ICommand DeleteAliasCommand => new RelayCommand(DeleteAlias, () => SelectedAlias != null);

        void SaveNewAlias()
        {
            NewAlias.Id = IdHelper.GenerateUniqueId();
            AliasRepository.AddObject(NewAlias.SaveEntity());
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<PlayerAlias>>().Publish(NewAlias);
            NewAlias = null;
            RaisePropertyChanged(nameof(Aliases));
        }

        void DeleteAlias()
        {
            AliasRepository.DeleteObject(SelectedAlias);
            SelectedAlias = null;
            RaisePropertyChanged(nameof(Aliases));
        }

        /// <summary>
        /// One player applied makes an alias of that player alone.
        /// </summary>
        public void OnPlayerSelected(NicknameRoom player)
        {
            OnPlayerAliasSelected(new PlayerAlias { Name = player.Nickname, Players = { player } });
        }

        public void OnPlayerAliasSelected(PlayerAlias alias)
        {
            NewAlias = alias;
        }
    }
}
