/*
 * Subscribes each instance to PlayerBadgeDeactivated and forwards every event as a data change
 * keyed by player, badge id and game type.
 */
using Common;

namespace ZenreVex.DataView
{
    public class PlayerBadgeDeactivatedEventAggregator : PlayerDataEventAggregator
    {
        public PlayerBadgeDeactivatedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<Database.PlayerBadgeDeactivated>().Subscribe(OnBadgeDeactivated);
        }

        private void OnBadgeDeactivated(Database.PlayersBadgeEventArgs e)
        {
            OnDataChanged(e.Player, e.BadgeId, e.GameTypeOption.GameType);
        }
    }
}
