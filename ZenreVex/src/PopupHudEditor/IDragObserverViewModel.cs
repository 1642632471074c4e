using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An editor element resized by dragging the thumbs around it: a drag starts at the element's
    /// rendered size and each move shifts the edge of the dragged thumb.
    /// </summary>
    public interface IDragObserverViewModel
    {
        void OnDragStarted(double actualWidth, double actualHeight);

        void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment);

        void OnDragCompleted();
    }
}
