using ZenreVex.Model;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// The custom filter of a range report.
    /// </summary>
    public class CustomFilterDialogViewModel : CustomEntityDialogViewModel<Filter>
    {
        public CustomFilterDialogViewModel(Filter filter) : base(filter)
        {
        }
    }
}
