using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One player of one hand checked against the filters: the check of each filter the hand
    /// met, by filter id, and what the player won in the hand.
    /// </summary>
    public class PlayerCheckData
    {
        public NicknameRoom Player;
        public Dictionary<int, CheckFilterData> FilterDatas = new Dictionary<int, CheckFilterData>();
        public double AmountWon;
    }
}
