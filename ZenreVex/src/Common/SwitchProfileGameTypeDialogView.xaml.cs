/*
 * Code-behind that only loads the dialog view's XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for SwitchProfileGameTypeDialogView.xaml
    /// </summary>
    public partial class SwitchProfileGametypeDialogView : UserControl
    {
        public SwitchProfileGametypeDialogView()
        {
            InitializeComponent();
        }
    }
}
