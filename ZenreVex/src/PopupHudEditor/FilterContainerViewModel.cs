/*
 * Keeps the Filter chosen for a model implementing IFilterContainer and updates it from three
 * sources: the model's FilterId in SetModel, a Filter dropped on the view model, and
 * MultiEntitySaved<Filter> events carrying the same id. Only the id goes back to the model through
 * GetModel, and 0 is written when no filter is set.
 */
using System;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class FilterContainerViewModel<T> : ViewModelBase<T>, IDropReceiver<Filter>, IFilterContainer
        where T : IFilterContainer
    {
        private readonly UndoRedoManager undoRedoManager;
        private Filter filter;

        protected FilterContainerViewModel(T model, UndoRedoManager undoRedoManager, object parent) : base(model, true, parent)
        {
            this.undoRedoManager = undoRedoManager;
            // Subscribed at construction so that a saved copy of the current filter replaces the
            // one held here.
            EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(MultyEntitySavedEventHandler);
        }

        private void MultyEntitySavedEventHandler(Filter filter)
        {
            if (filter.Id == FilterId)
            {
                Filter = filter;
            }
        }

        public Filter Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                RaisePropertyChanged("Filter");
            }
        }

        public int FilterId
        {
            // Reads as 0 when no filter is held.
            get { return Filter?.Id ?? 0; }
            set
            {
                Filter = value.GetFilter();
                RaisePropertyChanged("FilterId");
            }
        }

        public override void SetModel(T model)
        {
            FilterId = model.FilterId;
        }

        public override T GetModel(T model)
        {
            var filterId = Filter != null ? Filter.Id : 0;
            model.FilterId = filterId;
            return model;
        }


        /// <summary>
        /// Every dragged Filter is accepted.
        /// </summary>
        public bool OnDragOver(Filter obj)
        {
            return true;
        }

        public void Receive(Filter filter)
        {
            FilterId = filter.Id;
        }

    }
}
