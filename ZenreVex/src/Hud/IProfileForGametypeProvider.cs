using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The HUD and main popup profiles chosen for a game type.
    /// </summary>
    public interface IProfileForGametypeProvider
    {
        HudProfile GetHudProfile(GameType gameType);

        PopupProfile GetPopupProfile(GameType gameType);
    }
}
