using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for PositionsDialogView.xaml
    /// </summary>
    public partial class PositionsDialogView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; behaviour lives in the bound view model.
        /// </summary>
        public PositionsDialogView()
        {
            InitializeComponent();
        }
    }
}
