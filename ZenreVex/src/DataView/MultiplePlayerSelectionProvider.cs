using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The players chosen in a player dialog: one player, or the players of an alias. Each choice
    /// is passed on to the observer.
    /// </summary>
    public class MultiplePlayerSelectionProvider : ObservableObject, IPlayersProvider
    {
        private readonly IPlayerDialogObserver observer;

        private IPlayersProvider selection;

        public MultiplePlayerSelectionProvider(IPlayerDialogObserver observer)
        {
            this.observer = observer;
        }

        /// <summary>
        /// The player or alias chosen; null while nothing is.
        /// </summary>
        public IPlayersProvider Selection
        {
            get => selection;
            private set
            {
                selection = value;
                RaisePropertyChanged(nameof(Selection));
            }
        }

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            return Selection?.GetPlayers() ?? Enumerable.Empty<NicknameRoom>();
        }

        public void SelectPlayer(NicknameRoom player)
        {
            Selection = player;
            observer.OnPlayerSelected(player);
        }

        public void SelectAlias(PlayerAlias alias)
        {
            Selection = alias;
            observer.OnPlayerAliasSelected(alias);
        }

        /// <summary>
        /// Chooses again what was chosen last: the alias with the saved id while it still exists,
        /// else the saved player; nothing when neither was saved.
        /// </summary>
        public void SelectSaved(int aliasId, NicknameRoom? player)
        {
            var alias = aliasId != 0 ? Workflow.Get<Repository<PlayerAlias>>()?.GetById(aliasId) : null;
            if (alias != null)
            {
                SelectAlias(alias);
            }
            else if (player != null)
            {
                SelectPlayer(player.Value);
            }
        }
    }
}
