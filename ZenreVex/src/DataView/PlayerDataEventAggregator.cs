using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A player data change that carries no data: subscribers learn only which player, data id
    /// and game type changed.
    /// </summary>
    public class PlayerDataEventAggregator : PlayerDataEventAggregator<object>
    {
        public void OnDataChanged(NicknameRoom player, int dataId, GameType gameType)
        {
            OnDataChanged(player, dataId, gameType, null);
        }
    }
}
