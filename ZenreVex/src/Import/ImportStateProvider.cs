using Common;

namespace ZenreVex.Import
{
    /// <summary>
    /// Tells whether an import or statistics build the user started is still running, from the
    /// ManualImportStarted and ManualImportStopped events published since it was created.
    /// </summary>
    public class ImportStateProvider
    {
        private volatile bool isManualImportRunning;

        public ImportStateProvider()
        {
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(x => isManualImportRunning = true);
            Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(x => isManualImportRunning = false);
        }

        public bool IsManualImportRunning => isManualImportRunning;
    }
}
