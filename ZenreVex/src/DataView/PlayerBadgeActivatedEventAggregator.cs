/*
 * Subscribes each instance to PlayerBadgeActivated and forwards every event as a data change keyed
 * by player, badge id and game type.
 */
using Common;

namespace ZenreVex.DataView
{
    public class PlayerBadgeActivatedEventAggregator : PlayerDataEventAggregator
    {
        public PlayerBadgeActivatedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<Database.PlayerBadgeActivated>().Subscribe(OnBadgeActivated);
        }

        private void OnBadgeActivated(Database.PlayersBadgeEventArgs e)
        {
            OnDataChanged(e.Player, e.BadgeId, e.GameTypeOption.GameType);
        }
    }
}
