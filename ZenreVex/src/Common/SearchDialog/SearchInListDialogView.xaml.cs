using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Common.SearchDialog {

    public partial class SearchInListDialogView : UserControl {
        public SearchInListDialogView() {
            InitializeComponent();

            // The dialog opens ready for typing.
            Loaded += (s, e) => SearchTextBox.Focus();
        }

        /// <summary>
        /// Double-clicking an item chooses it, as OK does; a double click on the list's scroll bar
        /// or empty space does nothing.
        /// </summary>
        void FoundItemsList_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if(!(ItemsControl.ContainerFromElement(FoundItemsList, (DependencyObject)e.OriginalSource) is ListBoxItem))
                return;

            ICommand okCommand = OkButton.Command;
            if(okCommand != null && okCommand.CanExecute(null))
                okCommand.Execute(null);
        }
    }
}
