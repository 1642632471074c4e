using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    /// <summary>
    /// Checks whether a player's statistics fall inside the stat ranges a filter action requires.
    /// When psd is null the implementation looks the player's statistics up itself.
    /// </summary>
    public interface IActionHitsStatRanges
    {
        bool Hits(string nickname, List<FilterStatRange> statRanges, Rooms room, GameTypeOption gameTypeOption, PlayerStatisticsData psd);
    }
}
