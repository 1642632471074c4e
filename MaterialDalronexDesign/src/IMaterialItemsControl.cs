using System.Windows;

namespace ItemsControlWithMovingElements
{
    /// <summary>
    /// An items control with a selection marker that follows a moved item.
    /// </summary>
    public interface IMaterialItemsControl
    {
        void AnimateSelectionMarker(Rect bounds = default);
    }
}
