/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigDatabasesView.xaml
    /// </summary>
    public partial class ConfigDatabasesView : UserControl
    {
        public ConfigDatabasesView()
        {
            InitializeComponent();
        }
    }
}
