/*
 * Speeds run from 1 to 3, so the default value 0 names no member.
 */
namespace ZenreVex.Poker
{
    public enum TournamentSpeedTypes
    {
        Normal = 1,
        Turbo,
        SuperTurbo
    }
}
