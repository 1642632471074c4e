/*
 * Code-behind for a XAML-defined user control; the constructor only loads that markup and adds no
 * logic.
 */
using ZenreVex.Model;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Логика взаимодействия для ConfigHudGeneralView.xaml
    /// </summary>
    public partial class ConfigHudGeneralView : UserControl
    {
        public ConfigHudGeneralView()
        {
            InitializeComponent();
        }
    }
}
