using Common;

namespace ZenreVex.PopupHudEditor
{
    public class EditorModule
    {
        /// <summary>
        /// Registers in Workflow the editor's services that its views resolve: the mass clone
        /// dialog the pages, tabs and tables open.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance<IMassCloneDialogService>(new MassCloneDialogService());
        }
    }
}
