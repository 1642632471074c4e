/*
 * Decides whether a player's statistics fall inside every filter stat range. It uses the
 * statistics passed in, or looks them up by nickname and room.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class ActionHitsRanges : IActionHitsStatRanges
    {
        public bool Hits(string nickname, List<FilterStatRange> statRanges, Rooms room, GameTypeOption gameTypeOption, PlayerStatisticsData psd)
        {
            // An empty range list sets no condition, so it matches without loading any statistics.
            if (statRanges.Count == 0)
                return true;
            
            // The cache is queried only when the caller passed no statistics.
            psd = psd ?? Workflow.Get<PsdCache>().GetPsd(new NicknameRoom { Nickname = nickname, Room = room });

            if (psd == null)
                return false;
            
            foreach (var statRange in statRanges)
            {
                StatData statData = psd.GetStatDataFull(statRange.FilterId, gameTypeOption.Id);

                // A stat missing for this game type counts as a miss, and the first failing range
                // ends the check.
                if (statData == null || !StatRangesHelper.HitsStatsRange(statRange, statData.StatValue))
                    return false;
            }

            return true;
        }
    }
}
