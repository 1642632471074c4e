namespace ZenreVex.Import
{
    /// <summary>
    /// A player's last hands, for the notes icon.
    /// </summary>
    public interface ILastHandsProvider
    {
    }
}
