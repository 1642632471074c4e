/*
 * Holds the flop, turn and river filter-group lists of a ConfigBoardGroups for editing. SetModel
 * turns each stored list into FilterGroup entities and wraps them in a
 * SelectedFilterGroupsViewModel, each with its own UndoRedoManager, so undo history for one street
 * never touches another. GetModel reduces each edited list back to group ids and stores them on
 * the model. AvailableGroups is a separate bindable slot that neither SetModel nor GetModel reads
 * or writes.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class ConfigBoardGroupsViewModel : ConfigViewModelBase<ConfigBoardGroups>
    {
        private AvailableFilterGroupsViewModel _availableGroups;
        private SelectedFilterGroupsViewModel _flopGroups;
        private SelectedFilterGroupsViewModel _turnGroups;
        private SelectedFilterGroupsViewModel _riverGroups;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigBoardGroupsViewModel(ConfigBoardGroups model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigBoardGroups model)
        {
            // GetEntities turns the stored references into FilterGroup objects, and the result is
            // copied into a list. The factory lambda then wraps each group in a
            // FilterGroupViewModel.
            FlopGroups = new SelectedFilterGroupsViewModel(model.FlopGroups.GetEntities<FilterGroup>().NotNull().ToList(),
                new UndoRedoManager(), x => new FilterGroupViewModel(x));
            TurnGroups = new SelectedFilterGroupsViewModel(model.TurnGroups.GetEntities<FilterGroup>().NotNull().ToList(),
                new UndoRedoManager(), x => new FilterGroupViewModel(x));
            RiverGroups = new SelectedFilterGroupsViewModel(model.RiverGroups.GetEntities<FilterGroup>().NotNull().ToList(),
                new UndoRedoManager(), x => new FilterGroupViewModel(x));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigBoardGroups GetModel(ConfigBoardGroups model)
        {
            // Only the Id of each selected group is stored, in list order; the group objects
            // themselves are not written to the model.
            model.FlopGroups = FlopGroups.GetModel().Select(x => x.Id).ToList();
            model.TurnGroups = TurnGroups.GetModel().Select(x => x.Id).ToList();
            model.RiverGroups = RiverGroups.GetModel().Select(x => x.Id).ToList();

            return model;
        }

        public AvailableFilterGroupsViewModel AvailableGroups
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _availableGroups; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _availableGroups = value;
                RaisePropertyChanged(()=> AvailableGroups);
            }
        }

        /// <summary>
        /// Replacing this instance raises a change notification, so views bound to the flop list
        /// rebind to the new one.
        /// </summary>
        public SelectedFilterGroupsViewModel FlopGroups
        {
            get { return _flopGroups; }
            set
            {
                _flopGroups = value;
                RaisePropertyChanged(()=> FlopGroups);
            }
        }

        public SelectedFilterGroupsViewModel TurnGroups
        {
            get { return _turnGroups; }
            set
            {
                _turnGroups = value;
                RaisePropertyChanged(()=> TurnGroups);
            }
        }

        public SelectedFilterGroupsViewModel RiverGroups
        {
            get { return _riverGroups; }
            set
            {
                _riverGroups = value;
                RaisePropertyChanged(()=> RiverGroups);
            }
        }
    }
}
