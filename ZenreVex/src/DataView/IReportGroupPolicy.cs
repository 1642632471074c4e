using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Gives the key a report hand is grouped under; each key becomes one report row.
    /// </summary>
    public interface IReportGroupPolicy
    {
        object GetGroup(ReportHandData reportHandData);
    }
}
