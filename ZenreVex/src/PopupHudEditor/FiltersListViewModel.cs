using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A list of saved filters: one is added by picking it in the search dialog or by dropping it,
    /// each filter at most once.
    /// </summary>
    public class FiltersListViewModel : ListViewModel<Filter, MultiEntityViewModel<Filter>>, IDropReceiver<Filter>
    {
        public FiltersListViewModel(List<Filter> filters) : base(filters)
        {
        }

        public ICommand RemoveFilterCommand => new RelayCommand<MultiEntityViewModel<Filter>>(x => Items.Remove(x), x => x != null);

        /// <summary>
        /// Opens the filter in the filter editor, which saves it on OK.
        /// </summary>
        public ICommand EditFilterCommand => new RelayCommand<MultiEntityViewModel<Filter>>(x => Workflow.GetOrThrow<IMultiEntityEditorService<Filter>>().ShowEditor(x.Model), x => x != null);

        public override MultiEntityViewModel<Filter> CreateViewModelInstance(Filter model)
        {
            return new MultiEntityViewModel<Filter>(model);
        }

        /// <summary>
        /// Adds the filter picked in the search dialog; nothing when the dialog is cancelled.
        /// </summary>
        public override void OnAddNewItemExecute()
        {
            Filter filter = Workflow.GetOrThrow<ISearchEntityService<Filter>>().SearchEntity(null);
            if (filter != null)
                AddFilter(filter);
        }

        public void AddFilter(Filter filter)
        {
            if (!Contains(filter))
                AddItem(CreateViewModelInstance(filter));
        }

        public bool OnDragOver(Filter filter)
        {
            return filter != null && filter.Id != 0 && !Contains(filter);
        }

        public void Receive(Filter filter)
        {
            AddFilter(filter);
        }

        private bool Contains(Filter filter)
        {
            return Items.Any(x => x.Model.Id == filter.Id);
        }
    }
}
