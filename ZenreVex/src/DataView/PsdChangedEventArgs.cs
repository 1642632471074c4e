using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A player's statistics changed by one hand: which filters, in which game type.
    /// </summary>
    public class PsdChangedEventArgs
    {
        public NicknameRoom Player;
        public PlayerStatisticsData Psd;
        public GameTypeOption GameTypeOption;
        public GameType GameType;
        public List<int> ChangedFiltersIds;
        public Hand Hand;
        public PlayerCheckData PlayerCheckData;
    }
}
