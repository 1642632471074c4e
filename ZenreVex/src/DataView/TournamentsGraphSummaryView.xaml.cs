/*
 * WPF user control code-behind; the constructor builds the visual tree defined in markup.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для TournamentsGraphSummaryView.xaml
    /// </summary>
    public partial class TournamentsGraphSummaryView : UserControl
    {
        public TournamentsGraphSummaryView()
        {
            // Creates the named XAML elements, so access them only after this call.
            InitializeComponent();
        }
    }
}
