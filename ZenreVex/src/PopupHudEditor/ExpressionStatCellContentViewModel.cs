/*
 * EditorFactory makes this view model for each StatCellContent<ExpressionStat>. It adds nothing,
 * so the cell is edited as StatCellContentViewModel<ExpressionStat> edits it.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing an expression stat's value.
    /// </summary>
    public class ExpressionStatCellContentViewModel : StatCellContentViewModel<ExpressionStat>
    {
        /// <summary>
        /// Model, undo history and parent pass unchanged to the base.
        /// </summary>
        public ExpressionStatCellContentViewModel(StatCellContent<ExpressionStat> model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }
    }
}
