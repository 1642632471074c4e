/*
 * Code-behind for the preflop diagram settings view; its constructor only loads the XAML layout.
 */
#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace ZenreVex.Config
{
    public partial class ConfigPreflopDiagramView
    {
        public ConfigPreflopDiagramView()
        {
            InitializeComponent();
        }
    }
}
