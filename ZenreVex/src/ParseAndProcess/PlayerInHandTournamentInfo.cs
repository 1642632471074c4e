namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player's tournament results in one hand, in the tournament's currency: the bounty won,
    /// rebuys made and, when the player left the tournament in this hand, the place and prize.
    /// </summary>
    public class PlayerInHandTournamentInfo
    {
        public double Bounty;
        public bool DidRebuy;
        public double RebuyAmount;
        public int RebuysCount;
        public bool LeftTournament;
        public int Place;
        public double Prize;
    }
}
