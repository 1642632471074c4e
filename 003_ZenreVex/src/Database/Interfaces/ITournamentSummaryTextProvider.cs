namespace ZenreVex.Database.Interfaces
{
    /// <summary>
    /// Gives an export of hands the summaries of the hands' tournaments. Its members are the ones
    /// HandsSaveService, not written yet, calls.
    /// </summary>
    public interface ITournamentSummaryTextProvider
    {
    }
}
