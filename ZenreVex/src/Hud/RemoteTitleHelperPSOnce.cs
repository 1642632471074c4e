namespace ZenreVex.Hud
{
    /// <summary>
    /// Registered for the PokerStars table titles that helper programs rewrite; nothing in the
    /// program asks it anything yet.
    /// </summary>
    public class RemoteTitleHelperPSOnce
    {
    }
}
