/*
 * Code-behind for the HUD menu control; it only loads the layout declared in XAML.
 */
using System.Windows.Controls;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    public partial class HudMenuView : UserControl
    {
        public HudMenuView()
        {
            InitializeComponent();
        }
    }
}
