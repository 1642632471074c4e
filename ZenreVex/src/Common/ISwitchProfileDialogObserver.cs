using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Told when the user picks another profile or game type for a table's HUD.
    /// </summary>
    public interface ISwitchProfileDialogObserver
    {
        void OnProfileSwitched(GameTypeOption gameType, int profileId);

        void OnGameTypeSwitched(GameTypeOption gameType, int profileId);
    }
}
