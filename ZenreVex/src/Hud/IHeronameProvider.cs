namespace ZenreVex.Hud
{
    /// <summary>
    /// The hero's nickname for hands whose text does not show it.
    /// </summary>
    public interface IHeronameProvider
    {
        string GetHeroname();
    }
}
