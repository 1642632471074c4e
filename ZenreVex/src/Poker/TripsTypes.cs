/*
 * Two kinds of three of a kind, with Trips as 0, the default.
 */
namespace ZenreVex.Poker
{
    public enum TripsTypes
    {
        Trips = 0,
        Set=1
    }
}
