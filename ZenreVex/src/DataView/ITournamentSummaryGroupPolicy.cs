using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Gives the key a played tournament is grouped under; each key becomes one report row.
    /// </summary>
    public interface ITournamentSummaryGroupPolicy
    {
        object GetGroup(DataModel.PlayerTournamentSummary summary, TournamentInfo tournamentInfo);
    }
}
