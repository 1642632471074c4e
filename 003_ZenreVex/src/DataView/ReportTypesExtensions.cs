using ZenreVex.Config;
using ZenreVex.DataView.Reports;
using ZenreVex.Properties;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
	public static class ReportTypesExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetName(this ReportTypes reportType) {
			switch (reportType) {
			case ReportTypes.Positions:
				return Poker.Positions;
			case ReportTypes.PositionsFullRing:
				return Poker.PositionsFullRing;
			case ReportTypes.MultiTable:
				return Poker.NumberOfTables;
			case ReportTypes.Rooms:
				return Poker.Rooms;
			case ReportTypes.Results:
			// Cash and tournament results share one display name; their first column headers still
			// differ.
			case ReportTypes.TournamentsResults:
				return Poker.Results;
			case ReportTypes.FishCount:
				return Poker.NumberOfFishes;
			case ReportTypes.StackSizes:
				return Poker.Stacksizes;
			case ReportTypes.Graphs:
				return Poker.Graphs;
			case ReportTypes.BbAmount:
				return Poker.BigBlindSize;
			case ReportTypes.BuyIns:
				return Poker.BuyIns;
			case ReportTypes.LastTournaments:
				return Poker.LastTournaments;
			}
			// Any report type without a case here, including one added to the enum later, throws
			// instead of getting a display name.
			throw new NotImplementedException();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFirstColumnHeader(this ReportTypes reportType) {
			switch (reportType) {
			case ReportTypes.Positions:
			case ReportTypes.PositionsFullRing:
				return Poker.Position;
			case ReportTypes.Rooms:
				return Poker.Room;
			case ReportTypes.MultiTable:
				return Poker.NumberOfTables;
			case ReportTypes.Results:
				return Poker.GameType;
			case ReportTypes.FishCount:
				return Poker.NumberOfFishes;
			case ReportTypes.StackSizes:
				return Poker.Stacksize;
			case ReportTypes.BbAmount:
				return Poker.BigBlindSize;
			case ReportTypes.BuyIns:
				return Poker.BuyIn;
			case ReportTypes.TournamentsResults:
				return Poker.TournamentType;
			}
			// Reaching here means the type has no first column; callers must not ask for one on
			// such reports.
			throw new NotImplementedException();
		}
	}
}
