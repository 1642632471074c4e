using Common;

namespace ZenreVex.Replayer
{
    public class ReplayerModule
    {
        /// <summary>
        /// Registers in Workflow the replayer's services that other views resolve.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance<IShowHandHistoryService>(new ShowHandHistoryService());
        }
    }
}
