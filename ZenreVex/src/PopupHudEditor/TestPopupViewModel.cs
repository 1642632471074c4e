/*
 * Holds a list of tab view models with a current selection and an orientation flag, and supplies
 * commands to add a tab and to remove a given tab. Adding selects the new tab; removing moves the
 * selection to the first remaining tab.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using Common;

namespace ZenreVex.PopupHudEditor
{
    public class TestPopupViewModel : ObservableObject
    {
        private ObservableCollection<TestTabViewModel> _tabs;
        private TestTabViewModel _selected;
        private bool _isVerticalOrientation;

        public TestPopupViewModel()
        {
            Tabs = new ObservableCollection<TestTabViewModel>();
            AddNewTabCommand = new RelayCommand(ExecuteAddNewTabCommand);
            RemoveTabCommand = new RelayCommand<TestTabViewModel>(ExecuteRemoveTabCommand);
        }

        public ObservableCollection<TestTabViewModel> Tabs
        {
            get { return _tabs; }
            set
            {
                _tabs = value;
                RaisePropertyChanged(nameof(Tabs));
            }
        }

        public TestTabViewModel SelectedTab
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged(nameof(SelectedTab));
            }
        }

        public bool IsVerticalOrientation
        {
            get { return _isVerticalOrientation; }
            set
            {
                _isVerticalOrientation = value;
                RaisePropertyChanged(nameof(IsVerticalOrientation));
            }
        }

        public ICommand AddNewTabCommand { get; set; }
        public RelayCommand<TestTabViewModel> RemoveTabCommand { get; set; }

        private void ExecuteAddNewTabCommand()
        {
            // Every new tab gets the same fixed name, so several tabs can share a name until
            // renamed.
            var newTab = new TestTabViewModel() {TabName = "new tab"};
            Tabs.Add(newTab);
            SelectedTab = newTab;
        }

        private void ExecuteRemoveTabCommand(TestTabViewModel tab)
        {                
            Tabs.Remove(tab);

            // After removal the selection moves to the first remaining tab, or to null once the
            // list is empty; this also happens when the given tab was not in the list and Remove
            // changed nothing.
            SelectedTab = Tabs.FirstOrDefault();
        }
    }
}
