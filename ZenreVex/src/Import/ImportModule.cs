/*
 * Creates the import module's providers, repositories and auto import worker, and registers each
 * one as an instance in Workflow when Initialize is called.
 */
using Common;

namespace ZenreVex.Import
{
    public class ImportModule
    {
        /// <summary>
        /// Registers import services in Workflow; the auto import worker is registered before the
        /// subscription that uses it.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance(new ImportStateProvider());
            // The explicit type argument registers this provider under its interface type, as
            // happens again with the unbuilt hands and last hands providers below.
            Workflow.RegisterInstance<IHandsOnTableProvider>(new HandsOnTableProvider());
            Workflow.RegisterInstance(new HandsCounterDataProvider());

            Workflow.RegisterInstance(new AutoImportWorker());
            Config.ConfigHeronames.I.SubscribeToAutoImport();

            Workflow.RegisterInstance(new FilterCheckProxyProvider());
            Workflow.RegisterInstance(new PreparedFiltersRepository());

            Workflow.RegisterInstance<IUnbuiltHandsProvider>(new UnbuiltHandsProvider());
            Workflow.RegisterInstance<ILastHandsProvider>(new LastHandsProvider());
            Workflow.RegisterInstance(new UnbuiltTournamentSummariesProvider());
        }
    }
}
