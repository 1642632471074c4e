using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.DataView;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player: the same nickname in two rooms is two players.
    /// </summary>
    [ProtoContract]
    public struct NicknameRoom : IPlayersProvider
    {
        [ProtoMember(1)]
        public string Nickname;
        [ProtoMember(2)]
        public Rooms Room;

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            return new[] { this };
        }

        /// <summary>
        /// The nickname and its room, as lists show a player: "Hero (PokerStars)".
        /// </summary>
        public override string ToString() => $"{Nickname} ({Room})";
    }
}
