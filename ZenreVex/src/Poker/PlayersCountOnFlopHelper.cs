/*
 * Groups how many players saw the flop into the two-bit PlayersCountOnFlop values.
 */
namespace ZenreVex.Poker
{
    public static class PlayersCountOnFlopHelper
    {
        public static PlayersCountOnFlop ToPlayersCountOnFlop(int playersCount)
        {
            // Any count below 2, including zero or a negative count, means no flop.
            if (playersCount < 2)
                return PlayersCountOnFlop.NoFlop;
            if (playersCount == 2)
                return PlayersCountOnFlop.HeadsUp;
            if (playersCount == 3)
                return PlayersCountOnFlop.ThreeWay;
            return PlayersCountOnFlop.FourOrMore;
        }
    }
}
