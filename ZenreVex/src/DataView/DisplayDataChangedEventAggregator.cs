using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Passes a player's new dynamic display data (folds, preflop actions, hit display filters)
    /// to the views of that player, under the fixed data id 0 and no game type.
    /// </summary>
    public class DisplayDataChangedEventAggregator : PlayerDataEventAggregator<PlayerDynamicDisplayData>
    {
        public void Publish(PlayerDynamicDisplayData displayData)
        {
            OnDataChanged(displayData.Player, 0, null, displayData);
        }
    }
}
