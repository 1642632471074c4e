using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Окно для клонирования фильтров с настройкой параметров в автоматическом режиме
    /// </summary>
    public partial class MassCloneDialogView : UserControl
    {
        /// <summary>
        /// Layout only; all state lives in MassCloneDialogViewModel.
        /// </summary>
        public MassCloneDialogView()
        {
            InitializeComponent();
        }
    }
}
