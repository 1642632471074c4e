namespace ZenreVex.Hud.Entities
{
    /// <summary>
    /// Where the hand a HUD shows comes from: a table being played (helper program messages or
    /// live hands), the auto-import of hand-history files, or the replayer.
    /// </summary>
    public enum HandSources
    {
        Dynamic,
        AutoImport,
        Replayer
    }
}
