/*
 * Extension that wraps a StatPageItem in a view model chosen by the run-time type of its Content.
 * StatsTable and PreflopDiagramOptions each get a dedicated item view model around their own
 * content view model. Any other content goes to a plain StatPageItemViewModel whose content view
 * model comes from EditorFactory. The type checks run in that order, and the first match wins.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public static class StatPageItemViewModelFactory
    {
        public static StatPageItemViewModel GetViewModel(this StatPageItem statPageItem, UndoRedoManager undoRedoManager,
            object parent)
        {
            StatsTable statsTableOptions = null;

            if (statPageItem.Content is StatsTable)
            {
                statsTableOptions = (StatsTable)statPageItem.Content;
                return new StatsTablePageItemViewModel(statPageItem,
                    new StatsTableViewModel(statsTableOptions, undoRedoManager), undoRedoManager, parent);
            }

            if (statPageItem.Content is PreflopDiagramOptions)
                return new PreflopDiagramPageItemViewModel(statPageItem,
                    new PreflopDiagramViewModel((PreflopDiagramOptions)statPageItem.Content,
                        undoRedoManager: undoRedoManager), undoRedoManager, parent);

            // Fallback for any other content type; EditorFactory builds the content view model
            // with the same undo manager and parent as the item.
            return new StatPageItemViewModel(statPageItem,
                EditorFactory.GetViewModel<ProtoObject>(statPageItem.Content, undoRedoManager, parent),
                undoRedoManager, parent);
        }
    }
}
