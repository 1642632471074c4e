/*
 * When the view loads, it focuses the group-name box and selects any existing text, so typing
 * replaces it instead of appending to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class NotesContainerView: UserControl
    {
        public NotesContainerView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbGroupName.Focus();
            if (!string.IsNullOrEmpty(tbGroupName.Text))
            {
                tbGroupName.CaretIndex = tbGroupName.Text.Length - 1;
                tbGroupName.Select(0, tbGroupName.Text.Length);
            }
        }
    }
}
