using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Folds in a row, shown as one entry.
    /// </summary>
    [ProtoContract]
    public class MultipleFoldsActionHandPlotInfo : IActionHandPlotInfo
    {
        [ProtoMember(1)]
        public int FoldsCount;
    }
}
