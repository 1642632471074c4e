/*
 * Folder list whose add action asks for a directory and appends it as a new FolderViewModel. The
 * list behaviour and undo handling come from ListViewModel.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class FoldersListViewModel : ListViewModel<FolderModel, FolderViewModel>
    {
        public FoldersListViewModel(System.Collections.Generic.List<FolderModel> model, UndoRedoManager undoRedoManager = null) : base(model, undoRedoManager)
        {
        }

        public override void OnAddNewItemExecute()
        {
            while (true)
            {
                // No starting folder is passed. A null result adds nothing; otherwise exactly one
                // item is added and the loop exits.
                var newPath = Workflow.Get<IFileDialogs>().ChooseDirectory();

                if (newPath == null)
                {
                    return;
                }
                else
                {
                    AddItem(new FolderViewModel(new FolderModel { Path = newPath }));
                    return;
                }
            }
        }
    }
}
