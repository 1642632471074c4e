/*
 * Groups a set of tournament ids with their winnings, places and currency for one row of a
 * tournament report, and looks up the row's hands in player report data. GetReportHandDatas yields
 * matching hand records lazily, and GetHandsIds projects them to hand ids.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;

// ReSharper disable once CheckNamespace
namespace ZenreVex.DataView
{
	public class TournamentWinningsRow
	{
		private object title;
		private List<long> tounamentsIds;
		private TournamentsWinData winningsData;
		private TournamentsPlacesData placesData;
		private Poker.Currencies currency;

		public object Title
		{
			get { return title; }
			set { title = value; }
		}

		public List<long> TounamentsIds
		{
			get { return tounamentsIds; }
			set { tounamentsIds = value; }
		}
        
        public TournamentsWinData WinningsData
		{
			get { return winningsData; }
			set { winningsData = value; }
		}

		public TournamentsPlacesData PlacesData
		{
			get { return placesData; }
			set { placesData = value; }
		}

		public Poker.Currencies Currency
		{
			get { return currency; }
			set { currency = value; }
		}

		public IEnumerable<int> GetHandsIds(PlayerReportData playerReportData, ReportFilter filter)
		{
            return GetReportHandDatas(playerReportData, filter).Select(x=>x.HandId).NotEqual(0);
        }


        public IEnumerable<ReportHandData> GetReportHandDatas(PlayerReportData playerReportData, ReportFilter filter)
        {
		    // Null report data yields an empty sequence. Records come out grouped in the order of
		    // ids in TounamentsIds, and an id listed twice yields its hands twice.
		    if (playerReportData != null)
		    {
		        foreach (long tounamentsId in tounamentsIds)
		        {
		            foreach (ReportHandData reportHandData in playerReportData.TourneysDatas
		                .Where(x => x.TournamentId == tounamentsId).ToList())
		            {
		                // A null filter or a null ReportHandDataFilter lets every record through.
		                if (filter?.ReportHandDataFilter != null && !filter.ReportHandDataFilter.Hits(reportHandData))
		                    continue;
		                yield return reportHandData;
		            }
		        }
            }
        }
	}
}
