namespace ZenreVex.Import
{
    /// <summary>
    /// The hands last played on a poker table, for the HUD menu.
    /// </summary>
    public interface IHandsOnTableProvider
    {
    }
}
