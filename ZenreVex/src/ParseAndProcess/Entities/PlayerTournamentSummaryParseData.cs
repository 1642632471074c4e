namespace ZenreVex.ParseAndProcess.Entities
{
    /// <summary>
    /// A player's line of a tournament summary.
    /// </summary>
    public class PlayerTournamentSummaryParseData
    {
        public string Nickname;

        /// <summary>
        /// The summary's owner, the player its "You finished in ..." line speaks of.
        /// </summary>
        public bool IsHero;

        /// <summary>
        /// Money won, in the tournament's currency; 0 without a prize.
        /// </summary>
        public double Prize;

        /// <summary>
        /// Times the player paid the buy-in: one, plus re-entries and rebuys.
        /// </summary>
        public int EntriesCount = 1;
    }
}
