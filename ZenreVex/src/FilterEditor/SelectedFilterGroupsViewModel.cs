using System;
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The filter groups picked for one street, in the order they are shown.
    /// </summary>
    public class SelectedFilterGroupsViewModel : ListViewModel<FilterGroup, FilterGroupViewModel>
    {
        public SelectedFilterGroupsViewModel(List<FilterGroup> model, UndoRedoManager undoRedoManager, Func<FilterGroup, FilterGroupViewModel> viewModelFactory)
            : base(model, undoRedoManager, viewModelFactory)
        {
        }

        public override FilterGroupViewModel CreateViewModelInstance(FilterGroup model)
        {
            return new FilterGroupViewModel(model);
        }
    }
}
