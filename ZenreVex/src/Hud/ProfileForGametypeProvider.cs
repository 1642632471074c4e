using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The profiles the user set on the configured game type of a hand; without one, the first
    /// stored profile.
    /// </summary>
    public class ProfileForGametypeProvider : IProfileForGametypeProvider
    {
        public HudProfile GetHudProfile(GameType gameType)
        {
            return FindGameTypeOption(gameType)?.HudProfile ?? Workflow.Get<Repository<HudProfile>>()?.ListObjects.FirstOrDefault();
        }

        public PopupProfile GetPopupProfile(GameType gameType)
        {
            return FindGameTypeOption(gameType)?.PopupProfile ?? Workflow.Get<Repository<PopupProfile>>()?.ListObjects.FirstOrDefault();
        }

        private static GameTypeOption FindGameTypeOption(GameType gameType)
        {
            return gameType == null ? null : ConfigGameTypes.I.GameTypes.FirstOrDefault(x => gameType.Equals(x.GameType));
        }
    }
}
