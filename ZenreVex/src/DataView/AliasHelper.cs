using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class AliasHelper
    {
        /// <summary>
        /// The statistics of the players, read off the calling thread: for one player those the
        /// statistics cache keeps, so hands built later show up in them; for several (an alias) a
        /// new object joining the report hands, tournament results and winnings of each. Null when
        /// none of them has statistics.
        /// </summary>
        public static Task<PlayerStatisticsData> GetPlayersPsdAsync(List<NicknameRoom> players)
        {
            return Task.Run(() => GetPlayersPsd(players));
        }

        public static PlayerStatisticsData GetPlayersPsd(List<NicknameRoom> players)
        {
            var psdCache = Workflow.GetOrThrow<PsdCache>();
            var psds = players.Select(psdCache.GetPsd).Where(x => x != null).ToList();
            if (psds.Count <= 1)
            {
                return psds.FirstOrDefault();
            }

            var joined = new PlayerStatisticsData();
            foreach (var psd in psds)
            {
                lock (psd)
                {
                    joined.ReportHandDatas.AddRange(psd.ReportHandDatas);
                    foreach (var summary in psd.TournamentSummaries.Summaries)
                    {
                        joined.TournamentSummaries.Summaries[summary.Key] = summary.Value;
                    }

                    joined.WinnningsSummary.Add(psd.WinnningsSummary);
                    joined.TotalHandsCount += psd.TotalHandsCount;
                }
            }

            joined.ReportHandDatas.Sort();
            return joined;
        }
    }
}
