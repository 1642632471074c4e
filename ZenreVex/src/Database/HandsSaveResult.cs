namespace ZenreVex.Database
{
    /// <summary>
    /// What an export of hands wrote: the hand histories and the tournament summaries saved.
    /// </summary>
    public class HandsSaveResult
    {
        public int HandsSaved { get; set; }

        public int TournamentSummariesSaved { get; set; }
    }
}
