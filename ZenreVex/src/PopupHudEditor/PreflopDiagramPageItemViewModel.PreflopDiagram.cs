/*
 * Stat page item that hosts a preflop diagram preview and keeps the diagram's size step matched to
 * the item's width.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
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

        public PreflopDiagramPageItemViewModel(StatPageItem model, PreflopDiagramViewModel previewDiagram, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, previewDiagram, undoRedoManager, parent)
        {
            this.previewDiagram = previewDiagram;
            this.undoRedoManager = undoRedoManager;
        }

        public override void Shift(DeltaSize delta)
        {
            base.Shift(delta);
            // After the base shift updates Bounds, the width is snapped to the nearest allowed
            // size. The preview is resized only when that step changes, so drags within one step
            // leave its size and the config value untouched.
            var size = PreflopDiagramAllowedSizes.GetNearestSize(Bounds.Width);
            if (size.Id != previewDiagram.SizeId)
            {
                previewDiagram.SetSize(size);
            }
        }
    }
}
