namespace ZenreVex.Hud
{
    /// <summary>
    /// Registered for the players of anonymous tables; nothing in the program asks it anything
    /// yet.
    /// </summary>
    public class DeanonimManager
    {
    }
}
