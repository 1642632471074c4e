using System;
using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// What is known about a tournament. BuyIn includes the rake; BuyIn and Rake stay null while
    /// the buy-in is unknown.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class TournamentInfo
    {
        [ProtoMember(1)] public Rooms Room;
        [ProtoMember(2)] public double? BuyIn;
        [ProtoMember(3)] public double? Rake;
        [ProtoMember(4)] public Currencies Currency;
        /// <summary>
        /// Null when it is not known whether the tournament is a multi-table one.
        /// </summary>
        [ProtoMember(5)] public bool? IsMtt;
        [ProtoMember(6)] public int TableSize;
        [ProtoMember(7)] public bool IsDoubleOrNothing;
        [ProtoMember(8)] public bool HasBounty;
        [ProtoMember(9)] public bool IsLimit;
        [ProtoMember(10)] public bool IsOmaha;
        /// <summary>
        /// Name of a tournament series with its own structure; null for ordinary tournaments.
        /// </summary>
        [ProtoMember(11)] public string UniqueTournamentName;
        /// <summary>
        /// Starting stack in big blinds; null while unknown. Read by the report tournament filter.
        /// </summary>
        [ProtoMember(12)] public double? InitialStacksizeInBb;
        /// <summary>
        /// Players who entered the tournament; 0 while unknown.
        /// </summary>
        [ProtoMember(13)] public int TotalPlayers;
    }
}
