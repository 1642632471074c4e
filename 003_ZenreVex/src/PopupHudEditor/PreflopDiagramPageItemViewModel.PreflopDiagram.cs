using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Converters;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramPageItemViewModel : StatPageItemViewModel
    {
        private readonly PreflopDiagramViewModel previewDiagram;
        private readonly UndoRedoManager undoRedoManager;

        public override void Shift(DeltaSize delta)
        {
            base.Shift(delta);
            // Snaps the resized width to the nearest allowed grid size; the diagram is updated
            // only when that snapped size differs, so small drags within one size change nothing.
            var size = PreflopDiagramAllowedSizes.GetNearestSize(Bounds.Width);
            if (size.Id != previewDiagram.SizeId)
            {
                previewDiagram.SetSize(size);
            }
        }
    }
}
