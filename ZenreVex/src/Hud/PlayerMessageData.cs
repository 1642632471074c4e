/*
 * Describes one seated player for the HUD: nickname, seat, position, starting stack and
 * sitting-out state, with a one-line text form.
 */
namespace ZenreVex.Hud
{
    using System.Runtime.CompilerServices;

    using Poker;

    public class PlayerMessageData
    {
        public string Nickname;
        public int SeatNmb;
        public Positions Position;
        public double InitialStacksize;
        public bool IsSittingOut;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A null argument formats as empty, so the suffix appears only for players sitting
            // out.
            return string.Format("{0}, {1}, {2}, {3}{4}", Nickname, SeatNmb, InitialStacksize, Position, this.IsSittingOut ? ", seating out" : null);
        }
    }
}
