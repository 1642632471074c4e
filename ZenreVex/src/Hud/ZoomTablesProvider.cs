namespace ZenreVex.Hud
{
    /// <summary>
    /// Registered for the zoom tables; nothing in the program asks it anything yet.
    /// </summary>
    public class ZoomTablesProvider
    {
    }
}
