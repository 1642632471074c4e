/*
 * Code-behind for another WPF user control, built the same way from its XAML markup.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для TournamentsWinGraphView.xaml
    /// </summary>
    public partial class TournamentsWinGraphView : UserControl
    {
        public TournamentsWinGraphView()
        {
            InitializeComponent();
        }
    }
}
