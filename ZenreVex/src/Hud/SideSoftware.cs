namespace ZenreVex.Hud
{
    /// <summary>
    /// Companion programs that send live table messages (captions, table tools) for a room.
    /// </summary>
    public enum SideSoftware
    {
        StarsHelper,
        SessionLord,
        StarsCaption,
        TableOptimizer,
        PartyCaption,
        IPokerTools,
        PacificCaption,
        PacificCaption2,
        WPNTools,
        MPNTools,
        FullTiltCaption
    }
}
