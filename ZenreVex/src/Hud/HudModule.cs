/*
 * Creates the HUD's services and registers each one with Workflow when Initialize is called, so
 * they can only be looked up there after that call.
 */
using Common;
using ZenreVex.Import;

namespace ZenreVex.Hud
{
    public class HudModule
    {
        /// <summary>
        /// FindTableDynamic is shared: registered as IFindTable and passed to HudManager, so both
        /// use the same instance.
        /// </summary>
        public void Initialize()
        {
            FindTableDynamic findTableDynamic = new FindTableDynamic();
            Workflow.RegisterInstance<IFindTable>(findTableDynamic);
            Workflow.RegisterInstance(new TableByGamenumberProvider());
            Workflow.RegisterInstance(new DeanonimManager());
            Workflow.RegisterInstance(new ZoomTablesProvider());
            Workflow.RegisterInstance(new TablesPsdCache());
            Workflow.RegisterInstance(new HudProfileProxyProvider());
            // Registered under the IProfileForGametypeProvider interface. Most other instances
            // here register under their own concrete type, inferred from the argument.
            Workflow.RegisterInstance<IProfileForGametypeProvider>(new ProfileForGametypeProvider());
            Workflow.RegisterInstance(new HudManager(findTableDynamic));

            Workflow.RegisterInstance(new RemoteTitleHelperPSOnce());
        }
    }
}
