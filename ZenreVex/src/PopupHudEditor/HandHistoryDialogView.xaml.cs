/*
 * Code-behind of the hand history dialog; it only loads the view's XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class HandHistoryDialogView : UserControl
    {
        public HandHistoryDialogView()
        {
            InitializeComponent();
        }
    }
}
