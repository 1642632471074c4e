/*
 * Registers the players-only service as the IRangeResearchDbService instance.
 */
using Common;

namespace ZenreVex.RangeResearch
{
    public class RangeResearchModule
    {
        public void Init()
        {
            Workflow.RegisterInstance<IRangeResearchDbService>(new RangeResearchDbServiceOnlyPlayers());
        }
    }
}
