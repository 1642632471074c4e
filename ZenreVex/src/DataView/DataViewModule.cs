using Common;

namespace ZenreVex.DataView
{
    public class DataViewModule
    {
        /// <summary>
        /// Registers the services that the data views resolve in Workflow.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance(new Database.PlayerNotesProvider());
            Workflow.RegisterInstance(new StatisticsPopupService());
            Workflow.RegisterInstance<IUncheckedHandsService>(new UncheckedHandsService());
        }
    }
}
