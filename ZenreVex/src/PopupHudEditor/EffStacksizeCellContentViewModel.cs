/*
 * A system-stat cell that adds no settings of its own; SystemStatCellContentViewModel copies
 * everything, and this class only supplies the cell's name.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the effective stack.
    /// </summary>
    public class EffStacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        public EffStacksizeCellContentViewModel(EffStacksizeCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }

        /// <summary>
        /// The localized label the editor shows for this cell.
        /// </summary>
        public override string Name => Properties.PopupHudEditor.EffStacksize;
    }
}
