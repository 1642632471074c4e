using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Dragged data whose state depends on the element it is currently dragged over.
    /// </summary>
    public interface IDependsOnDropTarget
    {
        void OnDragOver(FrameworkElement dropTarget);
    }
}
