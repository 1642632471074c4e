using System;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One player's result in one tournament. Money amounts are in the tournament's currency.
    /// </summary>
    [ProtoContract]
    public class PlayerTournamentSummary
    {
        [ProtoMember(1)] public long TournamentId;
        [ProtoMember(2)] public DateTime DateStart;
        /// <summary>
        /// Everything won, bounties included.
        /// </summary>
        [ProtoMember(3)] public double Prize;
        [ProtoMember(4)] public double Bounties;
        [ProtoMember(5)] public int HandsCount;
        /// <summary>
        /// Times the player entered the tournament; 0 is read as one entry.
        /// </summary>
        [ProtoMember(6)] public int EntriesCount;
        /// <summary>
        /// Finishing place; 0 while unknown.
        /// </summary>
        [ProtoMember(7)] public int Place;
        [ProtoMember(8)] public int RebuysCount;

        /// <summary>
        /// The buy-in with rake times the entries, e.g. 10.50 with 3 entries gives 31.50; null
        /// when the tournament's buy-in is unknown.
        /// </summary>
        public double? TotalMoneyInvested(TournamentInfo tournamentInfo)
        {
            if (tournamentInfo.BuyIn == null)
                return null;

            return tournamentInfo.BuyIn.Value * Math.Max(1, EntriesCount);
        }
    }
}
