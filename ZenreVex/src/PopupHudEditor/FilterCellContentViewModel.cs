/*
 * Binds StatCellContentViewModel to Filter; EditorFactory registers it for
 * StatCellContent<Filter>, and all copying of settings is inherited.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing a filter's stat.
    /// </summary>
    public class FilterCellContentViewModel : StatCellContentViewModel<Filter>
    {
        public FilterCellContentViewModel(StatCellContent<Filter> model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }
    }
}
