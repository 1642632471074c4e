using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Cash game winnings of a player: money in the main currency, the same in big blinds, and
    /// the number of hands they come from.
    /// </summary>
    [ProtoContract]
    public class PlayerStatisticsWinData
    {
        [ProtoMember(1)] public double NetWon { get; set; }
        [ProtoMember(2)] public double AllinEv { get; set; }
        [ProtoMember(3)] public double NetWonInBB { get; set; }
        [ProtoMember(4)] public double AllinEvInBB { get; set; }
        /// <summary>
        /// What the player won from the hero, in the main currency; negative when lost to him.
        /// </summary>
        [ProtoMember(5)] public double NetWonFromHero { get; set; }
        [ProtoMember(6)] public int HandsCount { get; set; }

        /// <summary>
        /// Big blinds won per 100 hands; 0 with no hands.
        /// </summary>
        public double WinRate => HandsCount == 0 ? 0 : NetWonInBB * 100 / HandsCount;

        public double EvWinRate => HandsCount == 0 ? 0 : AllinEvInBB * 100 / HandsCount;

        public void Add(PlayerStatisticsWinData data)
        {
            NetWon += data.NetWon;
            AllinEv += data.AllinEv;
            NetWonInBB += data.NetWonInBB;
            AllinEvInBB += data.AllinEvInBB;
            NetWonFromHero += data.NetWonFromHero;
            HandsCount += data.HandsCount;
        }
    }
}
