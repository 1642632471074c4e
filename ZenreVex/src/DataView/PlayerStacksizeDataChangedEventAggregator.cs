/*
 * Routes stack-size updates to subscribers keyed by player nickname and room. It passes the fixed
 * key 0 and null to the general player-data aggregator, both when subscribing and when raising a
 * change.
 */
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PlayerStacksizeDataChangedEventAggregator : PlayerDataEventAggregator<PlayerInHand>
    {
        public void Subscribe(NicknameRoom player, System.Action<PlayerInHand> action)
        {
            this.Subscribe(0, player, null, action);
        }

        public void OnStacksizeDataChanged(PlayerInHand playerInHand, Rooms room)
        {
            this.OnDataChanged(playerInHand.Nickname.ToNicknameRoom(room), 0, null, playerInHand);
        }
    }
}
