namespace ZenreVex.DataView
{
    /// <summary>
    /// The filter a report applies and the file it comes from, null for a custom filter.
    /// </summary>
    public interface IActiveReportFilterProvider
    {
        ReportFilter ActiveFilter { get; }

        ReportFilterFileInfo ActiveFileFilter { get; }
    }
}
