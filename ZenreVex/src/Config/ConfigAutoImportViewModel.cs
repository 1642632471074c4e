/*
 * Edits the auto-import settings. SetModel copies a ConfigAutoImport into bindable properties and
 * wraps each folder path in a FolderModel; GetModel writes them back into a model. The
 * side-tracker source is a database name plus a ServerConnection, and ChangeSideDatabaseCommand's
 * dialog changes them. GetModel resets the model's side-tracker service only when the name, the
 * connection or the enable flag has changed. It then turns the import off if the name or the
 * connection is missing.
 */
using System;
using System.Linq;
using Common;
using System.Windows.Input;
using Microsoft.Win32;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Database;

namespace ZenreVex.Config
{
    public class ConfigAutoImportViewModel : ConfigViewModelBase<ConfigAutoImport>
    {
        public ConfigAutoImportViewModel(ConfigAutoImport model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigAutoImport model)
        {
            // Each SetModel call builds the folder list with a fresh UndoRedoManager, so no undo
            // history carries over from an earlier load.
            AutoImportFolders = new FoldersListViewModel(model.AutoImportFolders.Select(x => new FolderModel { Path = x }).ToList(),new UndoRedoManager());
            ArchiveDirectory = new FolderViewModel(new FolderModel { Path = model.ArchiveDirectory });

            EnableArchive = model.EnableArchive;
            EnableImportFromSideTracker = model.EnableImportFromSideTracker;
            SideDatabaseName = model.SideDatabaseName;
            // A null connection is replaced by a new ServerConnection, so the dialog and the
            // comparison in GetModel get an object instead of null.
            SideServerConnection = model.SideServerConnection != null ? model.SideServerConnection : new ServerConnection();
        }

        public override ConfigAutoImport GetModel(ConfigAutoImport model)
        {
            // Folders are flattened back to plain path strings, in list order.
            model.AutoImportFolders = AutoImportFolders.GetModel().Select(x => x.Path).ToList();
            model.ArchiveDirectory = ArchiveDirectory.GetModel().Path;
            model.EnableArchive = EnableArchive;
            // The three side-tracker values are copied, and the service reset, only if at least
            // one differs. object.Equals counts two null connections as equal and otherwise defers
            // to the connection's own Equals.
            if (model.EnableImportFromSideTracker != EnableImportFromSideTracker ||
                (model.SideDatabaseName != SideDatabaseName || !object.Equals(model.SideServerConnection, SideServerConnection)))
            {
                model.EnableImportFromSideTracker = EnableImportFromSideTracker;
                model.SideDatabaseName = SideDatabaseName;
                model.SideServerConnection = SideServerConnection;
                model.ResetSideTrackerService();
            }

            // This check runs after the copy, so an unchanged model is also switched off when the
            // name is empty or whitespace or the connection is null. For example, a name of " "
            // with import ticked saves EnableImportFromSideTracker as false, while the view
            // model's own flag stays true.
            if (string.IsNullOrWhiteSpace(SideDatabaseName) || model.SideServerConnection == null)
            {
                model.EnableImportFromSideTracker = false;
            }

            return model;
        }

        FoldersListViewModel autoImportFolders;
        public FoldersListViewModel AutoImportFolders
        {
            get { return autoImportFolders; }
            set { autoImportFolders = value; RaisePropertyChanged(); }
        }

        FolderViewModel archiveDirectory;
        public FolderViewModel ArchiveDirectory
        {
            get { return archiveDirectory; }
            set { archiveDirectory = value; RaisePropertyChanged(); }
        }

        bool enableArchive;
        public bool EnableArchive
        {
            get { return enableArchive; }
            set { enableArchive = value; RaisePropertyChanged(); }
        }

        bool enableImportFromSideTracker;
        public bool EnableImportFromSideTracker
        {
            get { return enableImportFromSideTracker; }
            set { enableImportFromSideTracker = value; RaisePropertyChanged(); }
        }

        string sideDatabaseName;
        public string SideDatabaseName
        {
            get { return sideDatabaseName; }
            set { sideDatabaseName = value; RaisePropertyChanged(); }
        }

        public ICommand ChangeSideDatabaseCommand
        {
            get
            {
                // A new RelayCommand is built on every read, and it can run only while
                // side-tracker import is enabled.
                return new RelayCommand(
                   () =>
                   {
                       var result = Workflow.Get<IDatabaseDialogService>().ShowDialog(SideServerConnection, DatabaseTypesHelper.AllDatabaseTypes, selectedDatabase:SideDatabaseName);
                       // A null result leaves both the name and the connection as they were.
                       if (result != null)
                       {
                           SideDatabaseName = result.DatabaseName;
                           SideServerConnection = result.ServerConnection;
                       }
                   },
                   () => { return EnableImportFromSideTracker; });
            }
        }

        /// <summary>
        /// Plain field set by SetModel and by the dialog command, and read by GetModel.
        /// </summary>
        public ServerConnection SideServerConnection;
    }
}
