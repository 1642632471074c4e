using System;
using ProtoBuf;

namespace Common
{
    /// <summary>
    /// Where and as whom to connect to a PostgreSQL server. Two connections are equal when host,
    /// port, user and password all match.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ServerConnection : IEquatable<ServerConnection>
    {
        [ProtoMember(1)]
        public string Host;

        [ProtoMember(2)]
        public int Port;

        [ProtoMember(3)]
        public string User;

        [ProtoMember(4)]
        public string Password;

        public bool Equals(ServerConnection other)
        {
            if (ReferenceEquals(other, null))
                return false;

            return Host == other.Host && Port == other.Port && User == other.User && Password == other.Password;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ServerConnection);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Host?.GetHashCode() ?? 0;
                hash = hash * 397 ^ Port;
                hash = hash * 397 ^ (User?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Password?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
