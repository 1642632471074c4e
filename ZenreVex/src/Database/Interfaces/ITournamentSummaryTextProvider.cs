using ZenreVex.Poker;

namespace ZenreVex.Database.Interfaces
{
    /// <summary>
    /// Gives an export of hands the summaries of the hands' tournaments.
    /// </summary>
    public interface ITournamentSummaryTextProvider
    {
        /// <summary>
        /// The text of the tournament's summary, as the room wrote it; null when there is none.
        /// </summary>
        string GetTournamentSummaryText(Rooms room, long tournamentId);
    }
}
