using System.Windows;

namespace ZenreVex.Database
{
    /// <summary>
    /// Shown while hands are exported; closing it cancels the export (see ExportHandsHelper).
    /// </summary>
    public partial class ExportProgressWindow : Window
    {
        public ExportProgressWindow()
        {
            InitializeComponent();
        }
    }
}
