namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// The reports the reports window offers; each has its own saved date range and filters.
    /// </summary>
    public enum ReportTypes
    {
        Positions,
        PositionsFullRing,
        MultiTable,
        Rooms,
        Results,
        TournamentsResults,
        FishCount,
        StackSizes,
        Graphs,
        BbAmount,
        BuyIns,
        LastTournaments
    }
}
