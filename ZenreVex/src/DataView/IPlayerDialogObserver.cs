using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Told which player, or which alias of several players, the user chose in a player dialog.
    /// </summary>
    public interface IPlayerDialogObserver
    {
        void OnPlayerSelected(NicknameRoom player);

        void OnPlayerAliasSelected(PlayerAlias alias);
    }
}
