using System;
using Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a filter in the filter editor (FilterEditorView on a FilterViewModel), in an OK/Cancel
    /// dialog, like MultiEntityEditorService does for the other entities.
    /// </summary>
    public class FilterEditorSevice : IMultiEntityEditorService<Filter>
    {
        /// <summary>
        /// On OK the edits are written into filter itself, so the loaded copy in the repository
        /// shows them, and the filter is saved to its file; a locked pack filter is never written.
        /// </summary>
        public void ShowEditor(Filter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            var viewModel = new FilterViewModel(filter);
            if (ShowDialog(viewModel) == null || viewModel.IsEditingBlocked)
                return;

            Save(viewModel, filter);
        }

        /// <summary>
        /// Writes the edits into filter, saves it to its file and publishes it as saved, so the
        /// filters prepared for statistics building are prepared again.
        /// </summary>
        public static void Save(FilterViewModel viewModel, Filter filter)
        {
            viewModel.GetModel(filter).SaveEntity();
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Publish(filter);
        }

        /// <summary>
        /// The edited filter is a copy; filter itself is left as it was and nothing is saved.
        /// </summary>
        public Filter ShowEditorDialog(Filter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            return ShowDialog(new FilterViewModel(filter));
        }

        private static Filter ShowDialog(FilterViewModel viewModel)
        {
            return new DialogService().ShowOkCancelDialog(viewModel, new OkCancelDialogView(new FilterEditorView { DataContext = viewModel }));
        }
    }
}
