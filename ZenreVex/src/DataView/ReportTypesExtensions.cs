/*
 * Maps each report type to the text the report views show. GetName gives the report's title, and
 * GetFirstColumnHeader gives the heading of the first column of its table. Both read their strings
 * from the Poker resources. A value that no case handles throws NotImplementedException, so a new
 * report type needs cases here.
 */
using ZenreVex.Config;
using ZenreVex.DataView.Reports;
using ZenreVex.Properties;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
	public static class ReportTypesExtensions
	{
		/// <summary>
		/// Results and TournamentsResults share one title. Every ReportTypes member has a case, so
		/// only a value outside the enum, such as a cast integer, reaches the throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetName(this ReportTypes reportType) {
			switch (reportType) {
			case ReportTypes.Positions:
				return ZenreVex.Properties.Poker.Positions;
			case ReportTypes.PositionsFullRing:
				return ZenreVex.Properties.Poker.PositionsFullRing;
			case ReportTypes.MultiTable:
				return ZenreVex.Properties.Poker.NumberOfTables;
			case ReportTypes.Rooms:
				return ZenreVex.Properties.Poker.Rooms;
			case ReportTypes.Results:
			case ReportTypes.TournamentsResults:
				return ZenreVex.Properties.Poker.Results;
			case ReportTypes.FishCount:
				return ZenreVex.Properties.Poker.NumberOfFishes;
			case ReportTypes.StackSizes:
				return ZenreVex.Properties.Poker.Stacksizes;
			case ReportTypes.Graphs:
				return ZenreVex.Properties.Poker.Graphs;
			case ReportTypes.BbAmount:
				return ZenreVex.Properties.Poker.BigBlindSize;
			case ReportTypes.BuyIns:
				return ZenreVex.Properties.Poker.BuyIns;
			case ReportTypes.LastTournaments:
				return ZenreVex.Properties.Poker.LastTournaments;
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Graphs and LastTournaments have no case here and throw, so callers must not ask for
		/// their header. MultiTable, FishCount and BbAmount use their report title as the header.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFirstColumnHeader(this ReportTypes reportType) {
			switch (reportType) {
			case ReportTypes.Positions:
			case ReportTypes.PositionsFullRing:
				return ZenreVex.Properties.Poker.Position;
			case ReportTypes.Rooms:
				return ZenreVex.Properties.Poker.Room;
			case ReportTypes.MultiTable:
				return ZenreVex.Properties.Poker.NumberOfTables;
			case ReportTypes.Results:
				return ZenreVex.Properties.Poker.GameType;
			case ReportTypes.FishCount:
				return ZenreVex.Properties.Poker.NumberOfFishes;
			case ReportTypes.StackSizes:
				return ZenreVex.Properties.Poker.Stacksize;
			case ReportTypes.BbAmount:
				return ZenreVex.Properties.Poker.BigBlindSize;
			case ReportTypes.BuyIns:
				return ZenreVex.Properties.Poker.BuyIn;
			case ReportTypes.TournamentsResults:
				return ZenreVex.Properties.Poker.TournamentType;
			}
			throw new NotImplementedException();
		}
	}
}
