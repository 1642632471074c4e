/*
 * Protobuf-serialized showdown part of a hand plot: whether the hand reached showdown, and each
 * player's result.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ShowdownHandPlotInfo
    {
        [ProtoMember(1)]
        public bool HasShowdown;

        [ProtoMember(2)]
        public List<PlayerResultHandPlotInfo> PlayerResults = new List<PlayerResultHandPlotInfo>();
    }
}
