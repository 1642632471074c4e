/*
 * Passed to GetReportData to receive a callback as player data loads.
 */
namespace ZenreVex.RangeResearch
{
    public interface IReportLoadingObserver
    {
        void OnPlayerDataLoaded();
    }
}
