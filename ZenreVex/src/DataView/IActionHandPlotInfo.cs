using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One entry of a street's action list in the hand plot: a single action or a run of folds.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(SingleActionHandPlotInfo))]
    [ProtoInclude(101, typeof(MultipleFoldsActionHandPlotInfo))]
    public interface IActionHandPlotInfo
    {
    }
}
