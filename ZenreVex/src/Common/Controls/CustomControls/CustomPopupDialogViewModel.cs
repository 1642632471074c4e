using ZenreVex.Model;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// The custom popup of a range report.
    /// </summary>
    public class CustomPopupDialogViewModel : CustomEntityDialogViewModel<Popup>
    {
        public CustomPopupDialogViewModel(Popup popup) : base(popup)
        {
        }
    }
}
