/*
 * A system-stat cell for the player's stack; SystemStatCellContentViewModel handles every setting,
 * and this class only names the cell for the editor.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the player's stack.
    /// </summary>
    public class StacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        public StacksizeCellContentViewModel(StacksizeCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }

        public override string Name => Properties.PopupHudEditor.Stacksize;
    }
}
