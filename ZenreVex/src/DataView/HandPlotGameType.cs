/*
 * Game type of a plotted hand, serialized under fixed protobuf member numbers.
 */
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class HandPlotGameType
    {
        [ProtoMember(1)]
        public double BBAmount;

        [ProtoMember(2)]
        public bool IsTourney;
    }
}
