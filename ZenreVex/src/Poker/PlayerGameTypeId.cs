/*
 * A key for one player in one game type option, equal when nickname, room and game type id all
 * match, with a hash built from the same three.
 */
using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player in one game type option.
    /// </summary>
    public struct PlayerGameTypeId : IEquatable<PlayerGameTypeId>
    {
        public NicknameRoom Player;
        public int GameTypeId;

        public bool Equals(PlayerGameTypeId other)
        {
            return Player.Nickname == other.Player.Nickname && Player.Room == other.Player.Room && GameTypeId == other.GameTypeId;
        }

        public override bool Equals(object obj)
        {
            return obj is PlayerGameTypeId other && Equals(other);
        }

        public override int GetHashCode()
        {
            // A null nickname hashes as 0, so keys with no nickname still hash without throwing.
            return ((Player.Nickname?.GetHashCode() ?? 0) * 397 ^ (int)Player.Room) * 397 ^ GameTypeId;
        }
    }
}
