/*
 * A settings view model for the postflop diagram that moves display options and per-street
 * filter-group choices between a ConfigPostflopDiagram model and bindable properties. SetModel
 * loads the scalar options first and then rebuilds the flop, turn and river group lists. GetModel
 * writes everything back into the given model and keeps only group Ids. Two commands ask for
 * confirmation and then reset one of two parts: the general options from a newly constructed
 * model, or the groups from a defaulted model. The two resets are independent of each other.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Binds a postflop diagram configuration page and round-trips its state through SetModel and
    /// GetModel, both of which the base class declares.
    /// </summary>
    public class ConfigPostflopDiagramViewModel : ConfigViewModelBase<ConfigPostflopDiagram>
    {
        public ConfigPostflopDiagramViewModel(ConfigPostflopDiagram model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Scalars and groups load through the same helpers the reset commands use, so loading and
        /// resetting fill properties the same way.
        /// </summary>
        public override void SetModel(ConfigPostflopDiagram model)
        {
            SetParamsWithoutGroups(model);
            SetGroups(model);
        }

        /// <summary>
        /// Mutates and returns the same instance it receives rather than a copy. FlopGroups,
        /// TurnGroups and RiverGroups must already be set, which SetModel does through SetGroups;
        /// otherwise GetModel() is called on null.
        /// </summary>
        public override ConfigPostflopDiagram GetModel(ConfigPostflopDiagram model)
        {
            model.IsVertical = IsVertical;
            model.ShowPercents = ShowPercents;
            model.ShowHandsCount = ShowHandsCount;
            model.ShowWeakHandsPercent = ShowWeakHandsPercent;
            model.IndicatorsHasEqualSizes = IndicatorsHasEqualSizes;
            model.DivideValuesByWtsd = DivideValuesByWtsd;
            model.HandsCountFontSize = HandsCountFontSize;
            model.WeakHandsPercentFontSize = WeakHandsPercentFontSize;
            // Each street's selection becomes a plain list of Ids in the order GetModel yields
            // them. For example, two selected groups with Ids 4 and 9 are stored as [4, 9].
            model.FlopGroups = FlopGroups.GetModel().Select(x => x.Id).ToList();
            model.TurnGroups = TurnGroups.GetModel().Select(x => x.Id).ToList();
            model.RiverGroups = RiverGroups.GetModel().Select(x => x.Id).ToList();
            model.ExcludeIfFacedRaiseOrBetInRangeResearch = ExcludeIfFacedRaiseOrBetInRangeResearch;
            model.ExcludeIfFacedRaiseOrBetInHudPopups = ExcludeIfFacedRaiseOrBetInHudPopups;
            model.MinHeightPerCellInHud = MinHeightPerCellInHud;
            model.MinHeightPerCellInPopup = MinHeightPerCellInPopup;
            return model;
        }

        bool isVertical;

        /// <summary>
        /// Like every setter in this class, it raises the notification on each assignment without
        /// comparing against the old value, so reloading identical values still refreshes bindings.
        /// </summary>
        public bool IsVertical
        {
            get { return isVertical; }
            set
            {
                isVertical = value;
                RaisePropertyChanged(nameof(IsVertical));
            }
        }

        bool showPercents;

        public bool ShowPercents
        {
            get { return showPercents; }
            set
            {
                showPercents = value;
                RaisePropertyChanged(nameof(ShowPercents));
            }
        }

        bool showHandsCount;

        public bool ShowHandsCount
        {
            get { return showHandsCount; }
            set
            {
                showHandsCount = value;
                RaisePropertyChanged(nameof(ShowHandsCount));
            }
        }

        bool showWeakHandsPercent;

        public bool ShowWeakHandsPercent
        {
            get { return showWeakHandsPercent; }
            set
            {
                showWeakHandsPercent = value;
                RaisePropertyChanged(nameof(ShowWeakHandsPercent));
            }
        }

        bool indicatorsHasEqualSizes;

        public bool IndicatorsHasEqualSizes
        {
            get { return indicatorsHasEqualSizes; }
            set
            {
                indicatorsHasEqualSizes = value;
                RaisePropertyChanged(nameof(IndicatorsHasEqualSizes));
            }
        }

        bool divideValuesByWtsd;

        public bool DivideValuesByWtsd
        {
            get { return divideValuesByWtsd; }
            set
            {
                divideValuesByWtsd = value;
                RaisePropertyChanged(nameof(DivideValuesByWtsd));
            }
        }

        /// <summary>
        /// Font sizes are stored as given; nothing in this view model checks for zero or negative
        /// values.
        /// </summary>
        double handsCountFontSize;

        public double HandsCountFontSize
        {
            get { return handsCountFontSize; }
            set
            {
                handsCountFontSize = value;
                RaisePropertyChanged(nameof(HandsCountFontSize));
            }
        }

        double weakHandsPercentFontSize;

        public double WeakHandsPercentFontSize
        {
            get { return weakHandsPercentFontSize; }
            set
            {
                weakHandsPercentFontSize = value;
                RaisePropertyChanged(nameof(WeakHandsPercentFontSize));
            }
        }

        int minHandsCountToGroup;

        public int MinHandsCountToGroup
        {
            get { return minHandsCountToGroup; }
            set
            {
                minHandsCountToGroup = value;
                RaisePropertyChanged(nameof(MinHandsCountToGroup));
            }
        }

        int maxHandsCountToGroup;

        public int MaxHandsCountToGroup
        {
            get { return maxHandsCountToGroup; }
            set
            {
                maxHandsCountToGroup = value;
                RaisePropertyChanged(nameof(MaxHandsCountToGroup));
            }
        }

        int handsPerGroup;

        public int HandsPerGroup
        {
            get { return handsPerGroup; }
            set
            {
                handsPerGroup = value;
                RaisePropertyChanged(nameof(HandsPerGroup));
            }
        }

        FilterEditor.AvailableFilterGroupsViewModel availableGroups;
        public FilterEditor.AvailableFilterGroupsViewModel AvailableGroups
        {
            get { return availableGroups; }
            set
            {
                availableGroups = value;
                RaisePropertyChanged(nameof(AvailableGroups));
            }
        }

        FilterEditor.SelectedFilterGroupsViewModel flopGroups;
        /// <summary>
        /// SetGroups replaces this whole view model rather than editing its contents, so the
        /// notification is what makes the view rebind to the new instance.
        /// </summary>
        public FilterEditor.SelectedFilterGroupsViewModel FlopGroups
        {
            get { return flopGroups; }
            set
            {
                flopGroups = value;
                RaisePropertyChanged(nameof(FlopGroups));
            }
        }

        FilterEditor.SelectedFilterGroupsViewModel turnGroups;
        public FilterEditor.SelectedFilterGroupsViewModel TurnGroups
        {
            get { return turnGroups; }
            set
            {
                turnGroups = value;
                RaisePropertyChanged(nameof(TurnGroups));
            }
        }

        FilterEditor.SelectedFilterGroupsViewModel riverGroups;
        public FilterEditor.SelectedFilterGroupsViewModel RiverGroups
        {
            get { return riverGroups; }
            set
            {
                riverGroups = value;
                RaisePropertyChanged(nameof(RiverGroups));
            }
        }

        /// <summary>
        /// This flag and the HUD popup one below are separate settings, copied to and from the
        /// model independently.
        /// </summary>
        bool excludeIfFacedRaiseOrBetInRangeResearch;
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch
        {
            get
            {
                return excludeIfFacedRaiseOrBetInRangeResearch;
            }
            set
            {
                excludeIfFacedRaiseOrBetInRangeResearch = value;
                RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInRangeResearch));
            }
        }

        bool excludeIfFacedRaiseOrBetInHudPopups;
        public bool ExcludeIfFacedRaiseOrBetInHudPopups
        {
            get
            {
                return excludeIfFacedRaiseOrBetInHudPopups;
            }
            set
            {
                excludeIfFacedRaiseOrBetInHudPopups = value;
                RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInHudPopups));
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification, so assigning a new list after binding
        /// will not refresh the view.
        /// </summary>
        public List<int> AvailableMinHeightPerCellInHud { get; set; }

        public List<int> AvailableMinHeightPerCellInPopup { get; set; }

        int minHeightPerCellInHud;

        /// <summary>
        /// Accepts any int; nothing here limits it to the values in AvailableMinHeightPerCellInHud.
        /// </summary>
        public int MinHeightPerCellInHud
        {
            get
            {
                return minHeightPerCellInHud;
            }
            set
            {
                minHeightPerCellInHud = value;
                RaisePropertyChanged(nameof(MinHeightPerCellInHud));
            }
        }

        int minHeightPerCellInPopup;

        public int MinHeightPerCellInPopup
        {
            get
            {
                return minHeightPerCellInPopup;
            }
            set
            {
                minHeightPerCellInPopup = value;
                RaisePropertyChanged(nameof(MinHeightPerCellInPopup));
            }
        }

        /// <summary>
        /// The expression body creates a new RelayCommand each time the property is read.
        /// </summary>
        public ICommand ResetToDefaultGeneralOptionsCommand => new RelayCommand(ResetToDefaultGeneralOptions);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ResetToDefaultGeneralOptions()
        {
            // Only Yes proceeds; both No and Cancel leave every property unchanged.
            var res = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false);
            if (res == MessageBoxResult.Yes)
            {
                // A plain new model is used without Default(), so the options take the model
                // constructor's values. The three group lists are not touched by this reset.
                SetParamsWithoutGroups(new ConfigPostflopDiagram());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SetParamsWithoutGroups(ConfigPostflopDiagram a)
        {
            IsVertical = a.IsVertical;
            ShowPercents = a.ShowPercents;
            ShowHandsCount = a.ShowHandsCount;
            ShowWeakHandsPercent = a.ShowWeakHandsPercent;
            IndicatorsHasEqualSizes = a.IndicatorsHasEqualSizes;
            DivideValuesByWtsd = a.DivideValuesByWtsd;
            HandsCountFontSize = a.HandsCountFontSize;
            WeakHandsPercentFontSize = a.WeakHandsPercentFontSize;
            ExcludeIfFacedRaiseOrBetInHudPopups = a.ExcludeIfFacedRaiseOrBetInHudPopups;
            ExcludeIfFacedRaiseOrBetInRangeResearch = a.ExcludeIfFacedRaiseOrBetInRangeResearch;
            MinHeightPerCellInPopup = a.MinHeightPerCellInPopup;
            MinHeightPerCellInHud = a.MinHeightPerCellInHud;
        }

        /// <summary>
        /// Creates a fresh RelayCommand on each read, the same as the general options command.
        /// </summary>
        public ICommand ResetToDefaultGroupsCommand => new RelayCommand(ResetToDefaultGroups);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ResetToDefaultGroups()
        {
            var res = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false);
            if (res == MessageBoxResult.Yes)
            {
                // Calls Default() on a new model so the groups come from its defaults. The scalar
                // options keep their current values.
                SetGroups(new ConfigPostflopDiagram().Default());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SetGroups(ConfigPostflopDiagram a)
        {
            // Each street gets its own new UndoRedoManager. Undo history is therefore never shared
            // between streets, and any history from before a load or reset is dropped with the old
            // view model.
            FlopGroups = new SelectedFilterGroupsViewModel(a.FlopGroups.GetEntities<FilterGroup>().ToList(), new UndoRedoManager(), null);
            TurnGroups = new SelectedFilterGroupsViewModel(a.TurnGroups.GetEntities<FilterGroup>().ToList(), new UndoRedoManager(), null);
            RiverGroups = new SelectedFilterGroupsViewModel(a.RiverGroups.GetEntities<FilterGroup>().ToList(), new UndoRedoManager(), null);
        }
    }
}
