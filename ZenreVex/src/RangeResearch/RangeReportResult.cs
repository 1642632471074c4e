namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// A built report: its header, stored on its own, and the data it was built with.
    /// </summary>
    public class RangeReportResult
    {
        public RangeReportResultHeader Header;

        public RangeReportResultData Data;
    }
}
