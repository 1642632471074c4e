using System.Windows.Controls;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// Interaction logic for ExportPreflopRangeDialogView.xaml
    /// </summary>
    public partial class ExportPreflopRangeDialogView : UserControl
    {
    }
}
