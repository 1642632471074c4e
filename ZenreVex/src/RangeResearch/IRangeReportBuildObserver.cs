/*
 * Progress callbacks for building a range report. Finding players, saving, loading data and
 * calculating stats each get paired Started and Completed calls, plus per-item events.
 * HandsToProcess is write-only, while HandsProcessed can also be read.
 */
namespace ZenreVex.RangeResearch
{
    public interface IRangeReportBuildObserver
    {
        void OnFindingPlayersStarted();
        void OnFindingPlayersCompleted();
        void OnFindingPlayerProcessed();
        void OnPlayerFound();
        void OnSavingStarted();
        void OnSavingCompleted();
        void OnLoadingDataStarted();
        void OnPlayersDataLoaded();
        void OnLoadingDataCompleted();
        void OnCalculatingStatsStarted();
        void OnCalculatingStatsCompleted();
        void OnStatCaseOppsFound(int cases, int opps);
        int HandsToProcess { set; }
        int HandsProcessed { get; set; }
    }
}
