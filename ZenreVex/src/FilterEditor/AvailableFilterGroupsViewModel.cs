/*
 * Presents filter groups as a list of FilterGroupViewModel items, passing the undo/redo manager
 * and null to its base list class.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public class AvailableFilterGroupsViewModel : MultiEntityListViewModel<FilterGroup, FilterGroupViewModel>
    {
        public AvailableFilterGroupsViewModel(UndoRedoManager undoRedoManager)
            : base(undoRedoManager, null)
        {
        }
    }
}
