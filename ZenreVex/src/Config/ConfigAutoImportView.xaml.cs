/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigAutoImportView.xaml
    /// </summary>
    public partial class ConfigAutoImportView : UserControl
    {
        public ConfigAutoImportView()
        {
            // Builds the controls declared in the paired XAML; without this call the control
            // renders empty.
            InitializeComponent();
        }
    }
}
