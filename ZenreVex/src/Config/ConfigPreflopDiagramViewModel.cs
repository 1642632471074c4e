/*
 * Edits the preflop diagram settings by copying a ConfigPreflopDiagram into bindable properties
 * and writing them back. SetModel copies the flags and wraps the raise and call color range lists
 * in new list view models. It also wraps the action profit ranges in their own list view model.
 * GetModel writes every value back into the model it is given and returns that same instance. Each
 * setter stores its value and raises PropertyChanged with no equality check, so every assignment
 * notifies, including each one made by SetModel. IsPreviewInDoubleMode is the only property that
 * is neither loaded nor saved.
 */
#region

using ZenreVex.Common;
using ZenreVex.Model;

#endregion

namespace ZenreVex.Config
{
    public class ConfigPreflopDiagramViewModel : ConfigViewModelBase<ConfigPreflopDiagram>
    {
        #region Fields

        /// <summary>
        /// Backing fields, one for each public property below.
        /// </summary>
        private bool _DisplayAlternativeRangeInHUD;
        private bool _DisplayAlternativeRangeInPopups;
        private bool _DisplayAlternativeRangeInStatInfo;
        private bool _SeparateAlternativeRangeInStatInfo;
        private ListViewModel<ColorRange, ColorRangeViewModel> _RaiseColorRanges;
        private ListViewModel<ColorRange, ColorRangeViewModel> _CallColorRanges;
        private bool _IsPreviewInDoubleMode;
        private PreflopRangeGroupsListViewModel _ActionProfitRanges;
        private bool _ExcludeIfFacedRaiseOrBetInRangeResearch;
        private bool _ExcludeIfFacedRaiseOrBetInHudPopups;
        #endregion

        /// <summary>
        /// All setup is passed to the base constructor.
        /// </summary>
        public ConfigPreflopDiagramViewModel(ConfigPreflopDiagram model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigPreflopDiagram model)
        {
            // The setters raise PropertyChanged, so loading a model notifies listeners once per
            // property; the preview view redraws on each.
            DisplayAlternativeRangeInHUD = model.DisplayAlternativeRangeInHUD;
            DisplayAlternativeRangeInPopups = model.DisplayAlternativeRangeInPopups;
            DisplayAlternativeRangeInStatInfo = model.DisplayAlternativeRangeInStatInfo;
            SeparateAlternativeRangeInStatInfo = model.SeparateAlternativeRangeInStatInfo;

            // Each list gets its own new UndoRedoManager, so raise and call edits keep separate
            // histories, and every SetModel starts both histories afresh.
            RaiseColorRanges =
                new ListViewModel<ColorRange, ColorRangeViewModel>(model.RaiseColorRanges,
                    new Common.UndoRedo.Zenmenia.UndoRedoManager(), null);
            CallColorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(model.CallColorRanges,
                new Common.UndoRedo.Zenmenia.UndoRedoManager(), null);

            // Wrapped the same way as the color lists, but with no undo manager argument.
            ActionProfitRanges = new PreflopRangeGroupsListViewModel(model.ActionProfitRanges);

            ExcludeIfFacedRaiseOrBetInHudPopups = model.ExcludeIfFacedRaiseOrBetInHudPopups;
            ExcludeIfFacedRaiseOrBetInRangeResearch = model.ExcludeIfFacedRaiseOrBetInRangeResearch;
        }

        /// <summary>
        /// Works on the model passed in and returns it, so the caller's object is changed in place.
        /// </summary>
        public override ConfigPreflopDiagram GetModel(ConfigPreflopDiagram model)
        {
            model.DisplayAlternativeRangeInHUD = DisplayAlternativeRangeInHUD;
            model.DisplayAlternativeRangeInPopups = DisplayAlternativeRangeInPopups;
            model.DisplayAlternativeRangeInStatInfo = DisplayAlternativeRangeInStatInfo;
            model.SeparateAlternativeRangeInStatInfo = SeparateAlternativeRangeInStatInfo;

            // The lists are rebuilt from their view models, so items added or removed in the
            // editor are carried into the model.
            model.RaiseColorRanges = RaiseColorRanges.GetModel();
            model.CallColorRanges = CallColorRanges.GetModel();

            model.ActionProfitRanges = ActionProfitRanges.GetModel();
            model.ExcludeIfFacedRaiseOrBetInRangeResearch = ExcludeIfFacedRaiseOrBetInRangeResearch;
            model.ExcludeIfFacedRaiseOrBetInHudPopups = ExcludeIfFacedRaiseOrBetInHudPopups;

            return model;
        }
        
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name, or bindings and
        /// the preview handler will not see the change; the same holds for every setter below.
        /// </summary>
        public bool DisplayAlternativeRangeInHUD
        {
            get
            {
                return _DisplayAlternativeRangeInHUD;
            }
            set
            {
                _DisplayAlternativeRangeInHUD = value;
                RaisePropertyChanged("DisplayAlternativeRangeInHUD");
            }
        }

        public bool DisplayAlternativeRangeInPopups
        {
            get
            {
                return _DisplayAlternativeRangeInPopups;
            }
            set
            {
                _DisplayAlternativeRangeInPopups = value;
                RaisePropertyChanged("DisplayAlternativeRangeInPopups");
            }
        }

        public bool DisplayAlternativeRangeInStatInfo
        {
            get
            {
                return _DisplayAlternativeRangeInStatInfo;
            }
            set
            {
                _DisplayAlternativeRangeInStatInfo = value;
                RaisePropertyChanged("DisplayAlternativeRangeInStatInfo");
            }
        }

        public bool SeparateAlternativeRangeInStatInfo
        {
            get
            {
                return _SeparateAlternativeRangeInStatInfo;
            }
            set
            {
                _SeparateAlternativeRangeInStatInfo = value;
                RaisePropertyChanged("SeparateAlternativeRangeInStatInfo");
            }
        }

        /// <summary>
        /// Assigning this replaces the whole list view model, and its notification makes the
        /// preview redraw.
        /// </summary>
        public ListViewModel<ColorRange, ColorRangeViewModel> RaiseColorRanges
        {
            get
            {
                return _RaiseColorRanges;
            }
            set
            {
                _RaiseColorRanges = value;
                RaisePropertyChanged("RaiseColorRanges");
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> CallColorRanges
        {
            get
            {
                return _CallColorRanges;
            }
            set
            {
                _CallColorRanges = value;
                RaisePropertyChanged("CallColorRanges");
            }
        }

        /// <summary>
        /// Not set in SetModel or saved in GetModel, so it starts at false and lives only for this
        /// view model.
        /// </summary>
        public bool IsPreviewInDoubleMode
        {
            get
            {
                return _IsPreviewInDoubleMode;
            }
            set
            {
                _IsPreviewInDoubleMode = value;
                RaisePropertyChanged("IsPreviewInDoubleMode");
            }
        }

        /// <summary>
        /// Set to a fresh list view model on each SetModel, and read back through its GetModel.
        /// </summary>
        public PreflopRangeGroupsListViewModel ActionProfitRanges
        {
            get
            {
                return _ActionProfitRanges;
            }
            set
            {
                _ActionProfitRanges = value;
                RaisePropertyChanged("ActionProfitRanges");
            }
        }

        /// <summary>
        /// Copied both ways like the other flags, but SetModel loads it after the HUD popup flag
        /// while GetModel writes it first; neither setter depends on the other.
        /// </summary>
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch
        {
            get
            {
                return _ExcludeIfFacedRaiseOrBetInRangeResearch;
            }
            set
            {
                _ExcludeIfFacedRaiseOrBetInRangeResearch = value;
                RaisePropertyChanged("ExcludeIfFacedRaiseOrBetInRangeResearch");
            }
        }

        public bool ExcludeIfFacedRaiseOrBetInHudPopups
        {
            get
            {
                return _ExcludeIfFacedRaiseOrBetInHudPopups;
            }
            set
            {
                _ExcludeIfFacedRaiseOrBetInHudPopups = value;
                RaisePropertyChanged("ExcludeIfFacedRaiseOrBetInHudPopups");
            }
        }

    }
}
