using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for FiltersListView.xaml
    /// </summary>
    public partial class FiltersListView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; behaviour lives in the bound view model.
        /// </summary>
        public FiltersListView()
        {
            InitializeComponent();
        }
    }
}
