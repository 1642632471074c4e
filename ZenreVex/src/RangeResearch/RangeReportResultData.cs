using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The players a report found and the stats it shows, in the report's game type.
    /// </summary>
    [ProtoContract]
    public class RangeReportResultData
    {
        [ProtoMember(1)]
        public List<NicknameRoom> FoundPlayers = new List<NicknameRoom>();

        /// <summary>
        /// Null until the build gives it.
        /// </summary>
        [ProtoMember(2)]
        public GameTypeStatData Data;

        public int PlayersFound => FoundPlayers.Count;

        /// <summary>
        /// Pieces of filtersPerPiece filters' stats each; the first piece also carries the found
        /// players, the hands count and the amount won, so FromSplittedData gives this data back.
        /// </summary>
        public IEnumerable<RangeReportResultData> SplitOn(int filtersPerPiece)
        {
            var filtersData = Data.FiltersData.ToList();
            for (int i = 0; i < filtersData.Count; i += filtersPerPiece)
            {
                var piece = new RangeReportResultData { Data = new GameTypeStatData() };
                if (i == 0)
                {
                    piece.FoundPlayers = FoundPlayers;
                    piece.Data.HandsCount = Data.HandsCount;
                    piece.Data.AmountWon = Data.AmountWon;
                }

                foreach (var filterData in filtersData.Skip(i).Take(filtersPerPiece))
                    piece.Data.FiltersData.Add(filterData.Key, filterData.Value);

                yield return piece;
            }
        }

        public static RangeReportResultData FromSplittedData(List<RangeReportResultData> pieces)
        {
            var result = new RangeReportResultData { Data = new GameTypeStatData() };
            foreach (var piece in pieces)
            {
                result.FoundPlayers.AddRange(piece.FoundPlayers);
                result.Data.HandsCount += piece.Data.HandsCount;
                result.Data.AmountWon += piece.Data.AmountWon;
                foreach (var filterData in piece.Data.FiltersData)
                    result.Data.FiltersData.Add(filterData.Key, filterData.Value);
            }

            return result;
        }
    }
}
