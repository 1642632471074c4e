/*
 * Wraps a FolderModel's path for editing. SetModel and GetModel copy the path in and out, and
 * ChangeCommand lets the user pick a new directory to replace it.
 */
using Common;
using System.Windows.Input;

namespace ZenreVex.Config
{
    public class FolderViewModel : ViewModelBase<FolderModel>
    {
        public FolderViewModel(FolderModel model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(FolderModel model)
        {
            Path = model.Path;
        }

        public override FolderModel GetModel(FolderModel model)
        {
            model.Path = Path;
            return model;
        }

        public string Path {
            get { return path; }
            set {
                path = value;
                RaisePropertyChanged();
            } 
        }

        public ICommand ChangeCommand
        {
            get
            {
                return new RelayCommand(
                   () => {
                       // The loop ends on its first pass either way. A null result leaves the path
                       // unchanged; any other result replaces it with the chosen directory.
                       while (true)
                       {
                           // The picker opens at the current path.
                           var newPath = Workflow.Get<IFileDialogs>().ChooseDirectory(Path);

                           if (newPath == null)
                           {
                               return;
                           }
                           else
                           {
                               Path = newPath;
                               return;
                           }
                       }
                   });
            }
        }

        string path;
    }
}
