/*
 * Code-behind for the notes settings view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigNotesView : UserControl
    {
        public ConfigNotesView()
        {
            InitializeComponent();
        }
    }
}
