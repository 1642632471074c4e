/*
 * Carries the player and their new unchecked hands count.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class UncheckedHandsCountChangedEventArgs
    {
        public NicknameRoom Player;
        public int UncheckedHandsCount;
    }
}
