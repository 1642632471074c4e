/*
 * Receives a report's changed filters state; requiresDataUpdate, which defaults to true, says
 * whether the data must update.
 */
namespace ZenreVex.DataView.Reports
{
    public interface IReportFiltersStateChangedObserver
    {
        void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool requiresDataUpdate = true);
    }
}
