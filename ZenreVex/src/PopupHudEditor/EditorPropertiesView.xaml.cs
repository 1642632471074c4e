/*
 * Code-behind for a user control that only loads its XAML-defined layout when constructed.
 */
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class EditorPropertiesView : UserControl
    {
        public EditorPropertiesView()
        {
            InitializeComponent();
        }
    }
}
