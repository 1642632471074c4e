/*
 * EditorFactory makes this view model for each CashWinRateCellContent; it hands model, undo
 * history and parent to SystemStatCellContentViewModel, adding only its name.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the player's cash win rate.
    /// </summary>
    public class CashWinRateCellContentViewModel : SystemStatCellContentViewModel
    {
        public CashWinRateCellContentViewModel(CashWinRateCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }

        /// <summary>
        /// The name comes from the editor's localized resources.
        /// </summary>
        public override string Name => Properties.PopupHudEditor.CashWinRate;
    }
}
