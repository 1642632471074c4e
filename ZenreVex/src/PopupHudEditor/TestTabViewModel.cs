/*
 * Holds one tab's name and a flag for whether its header is being edited; the rename command only
 * switches that flag on.
 */
using System.Windows.Input;

using Common;

namespace ZenreVex.PopupHudEditor
{
    public class TestTabViewModel : ObservableObject
    {
        private string _header;
        private bool _isEditMode;

        public TestTabViewModel()
        {
            RenameCommand = new RelayCommand(ExecuteRenameCommand);
        }

        public string TabName
        {
            get { return _header; }
            set
            {
                _header = value;
                RaisePropertyChanged(nameof(TabName));
            }
        }

        public bool IsHeaderInEditMode
        {
            get { return _isEditMode; }
            set
            {
                _isEditMode = value;
                RaisePropertyChanged(nameof(IsHeaderInEditMode));
            }
        }

        public ICommand RenameCommand { get; set; }

        /// <summary>
        /// Returns TabName as is, so it is null until a name has been assigned.
        /// </summary>
        public override string ToString()
        {
            return TabName;
        }

        private void ExecuteRenameCommand()
        {
            // Nothing in this class sets the flag back to false.
            IsHeaderInEditMode = true;
        }
    }
}
