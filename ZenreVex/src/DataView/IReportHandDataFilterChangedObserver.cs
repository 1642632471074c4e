namespace ZenreVex.DataView
{
    /// <summary>
    /// Told each time a hand filter being edited changes, with the filter as it now stands.
    /// </summary>
    public interface IReportHandDataFilterChangedObserver
    {
        void OnReportHandDataFilterChanged(ReportHandDataFilter filter);
    }
}
