/*
 * Code-behind for a UserControl whose constructor only calls InitializeComponent, so its layout,
 * bindings and behavior come from the XAML.
 */
using MaterialDalronexDesign;
using ZenreVex.Properties;
using ZenreVex.DataView;
using ZenreVex.Common;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for HandPlotWindowNavigationView.xaml
    /// </summary>
    public partial class HandPlotWindowNavigationView : UserControl
    {
        public HandPlotWindowNavigationView()
        {
            InitializeComponent();
        }
    }
}
