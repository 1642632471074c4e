/*
 * Code-behind for a MaterialWindow; the constructor only loads the XAML markup, so all layout and
 * bindings live there.
 */
using MaterialDalronexDesign;
using ZenreVex.Properties;
using ZenreVex.DataView;
using ZenreVex.Common;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public partial class HandPlotWindow : MaterialWindow
    {
        public HandPlotWindow()
        {
            InitializeComponent();
        }
    }
}
