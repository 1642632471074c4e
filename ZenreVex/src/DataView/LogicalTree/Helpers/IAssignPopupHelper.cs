using System.Windows;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// Attaches the popups of a cell to the element built for it.
    /// </summary>
    public interface IAssignPopupHelper
    {
        void AssignPopup(FrameworkElement element);
    }
}
