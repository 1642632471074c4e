/*
 * Code-behind for a WPF property view; construction only loads its markup-defined content through
 * InitializeComponent.
 */
using ZenreVex.Common;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class SystemCellPropertiesView : UserControl
    {
        public SystemCellPropertiesView()
        {
            InitializeComponent();
        }
    }
}
