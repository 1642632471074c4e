/*
 * Folds each filter result of a player's check data into that player's statistics, keyed by filter
 * key and the hand's game type option id.
 */
using ZenreVex.DataModel;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    public class PlayerStatisticsDataHelper
    {
        public static void SaveCheckData(PlayerStatisticsData psd, PlayerCheckData playerCheckData)
        {
            foreach (var filterData in playerCheckData.FilterDatas)
            {
                psd.UpdateFilterStat(psd.GetFilterStatDataOrCreate(filterData.Key, filterData.Value.Hand.GameTypeOption.Id), filterData.Value);
            }
        }
    }
}
