/*
 * Code-behind that only loads the control's XAML-defined layout.
 */
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class HandsContainerView : UserControl
    {
        public HandsContainerView()
        {
            InitializeComponent();
        }
    }
}
