using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// Chooses the player a hand of a list is seen from; null when none of the players sat in it.
    /// </summary>
    public interface IFocusedPlayerProvider
    {
        string GetPlayerInFocus(Hand hand);
    }
}
