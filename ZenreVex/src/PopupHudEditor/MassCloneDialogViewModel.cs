/*
 * Backs the mass clone dialog: it copies a MassCloneDialogResult into bindable properties,
 * validates them and writes them back. SetModel spreads the result across the properties and wraps
 * the positions and the stack range in their own view models. GetModel collects the properties
 * into the result it is given. Validation through IDataErrorInfo applies only when cloning by
 * custom filter; its naming check matches the one GetNewFilterName enforces, and it also requires
 * a template filter. Two commands let the user create a template filter in an editor dialog or
 * clear it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class MassCloneDialogViewModel : ViewModelBase<MassCloneDialogResult>, IDataErrorInfo
    {
        /// <summary>
        /// The filters to clone, as integers; they are not part of the model, so SetModel and
        /// GetModel leave them alone.
        /// </summary>
        List<int> _filtersToClone;
        /// <summary>
        /// Defaults to true; SetModel replaces it with the model's value.
        /// </summary>
        bool _cloneByParameters = true;
        PositionsDialogViewModel _playerPosition;
        PositionsDialogViewModel _villainPosition;
        RangeViewModel _effStackRange;
        /// <summary>
        /// SetModel sets _isStacksizeInM to the opposite of _isStacksizeInBB. Only the BB flag goes
        /// back to the model, so M is implied when that flag is false.
        /// </summary>
        bool _isStacksizeInBB;
        bool _isStacksizeInM;
        bool _isStacksizeAmongVpiped;
        bool _applyDisplayConditions;
        bool _cloneByCustomFilter;
        Model.Filter _customFilter;
        string _suffix;
        string _prefix;
        string _substringToReplace;
        string _replaceStringValue;
        ICommand _createCustomFilterCommand;
        ICommand _removeCustomFilterCommand;

        public List<int> FiltersToClone
        {
            get => _filtersToClone;
            set => _filtersToClone = value;
        }

        public MassCloneDialogViewModel(List<int> filtersToClone, MassCloneDialogResult initialDialogResult)
            : base(initialDialogResult)
        {
            FiltersToClone = filtersToClone;

            CreateCustomFilterCommand = new RelayCommand(CreateCustomFilterCommand_Action);
            // Remove is enabled only while a custom filter is set; create has no enabled check.
            RemoveCustomFilterCommand = new RelayCommand(RemoveCustomFilterCommand_Action, RemoveCustomFilterCommand_CanExecuteAction);
        }

        /// <summary>
        /// Replaces every bound property from the model. Positions and the stack range get fresh
        /// child view models, so any earlier ones are dropped.
        /// </summary>
        public override void SetModel(MassCloneDialogResult model)
        {
            CloneByParameters = model.CloneByParameters;
            PlayerPosition = new PositionsDialogViewModel(model.PlayerPosition);
            VillainPosition = new PositionsDialogViewModel(model.VillainPosition);
            EffStackRange = new RangeViewModel(model.EffStackOnFirstActionRange);

            IsStacksizeInBB = model.IsStacksizeInBB;
            IsStacksizeInM = !model.IsStacksizeInBB;
            IsStacksizeAmongVpiped = model.IsEffStackAmongVpiped;
            ApplyDisplayConditions = model.ApplyDisplayConditions;

            CloneByCustomFilter = model.CloneByCustomFilter;
            CustomFilter = model.CustomFilter;

            Suffix = model.Suffix;
            Prefix = model.Prefix;

            SubstringToReplace = model.SubstringToReplace;
            ReplaceStringValue = model.ReplaceStringValue;
        }

        /// <summary>
        /// Writes into the given instance and returns it, so the caller's object is changed in
        /// place. IsStacksizeInM and FiltersToClone are not written.
        /// </summary>
        public override MassCloneDialogResult GetModel(MassCloneDialogResult model)
        {
            model.CloneByParameters = CloneByParameters;
            model.PlayerPosition = PlayerPosition.GetModel();
            model.VillainPosition = VillainPosition.GetModel();
            model.EffStackOnFirstActionRange = EffStackRange.GetModel();
            model.IsStacksizeInBB = IsStacksizeInBB;
            model.IsEffStackAmongVpiped = IsStacksizeAmongVpiped;
            model.ApplyDisplayConditions = ApplyDisplayConditions;

            model.CloneByCustomFilter = CloneByCustomFilter;
            model.CustomFilter = CustomFilter;

            model.Prefix = Prefix;
            model.Suffix = Suffix;

            model.SubstringToReplace = SubstringToReplace;
            model.ReplaceStringValue = ReplaceStringValue;

            return model;
        }

        public bool CloneByParameters
        {
            get => _cloneByParameters;
            // Each setter raises PropertyChanged on every assignment, even when the value is
            // unchanged.
            set
            {
                _cloneByParameters = value;
                this.RaisePropertyChanged(nameof(CloneByParameters));
            }
        }
        public PositionsDialogViewModel PlayerPosition
        {
            get => _playerPosition;
            set
            {
                _playerPosition = value;
                this.RaisePropertyChanged(nameof (PlayerPosition));
            }
        }
        public PositionsDialogViewModel VillainPosition
        {
            get => _villainPosition;
            set
            {
                _villainPosition = value;
                this.RaisePropertyChanged(nameof(VillainPosition));
            }
        }
        public RangeViewModel EffStackRange
        {
            get => _effStackRange;
            set
            {
                _effStackRange = value;
                this.RaisePropertyChanged(nameof(EffStackRange));
            }
        }
        public bool IsStacksizeInBB
        {
            get => _isStacksizeInBB;
            set
            {
                _isStacksizeInBB = value;
                this.RaisePropertyChanged(nameof(IsStacksizeInBB));
            }
        }
        public bool IsStacksizeInM
        {
            get => _isStacksizeInM;
            set
            {
                _isStacksizeInM = value;
                this.RaisePropertyChanged(nameof(IsStacksizeInM));
            }
        }
        public bool IsStacksizeAmongVpiped
        {
            get => _isStacksizeAmongVpiped;
            set
            {
                _isStacksizeAmongVpiped = value;
                this.RaisePropertyChanged(nameof(IsStacksizeAmongVpiped));
            }
        }
        public bool ApplyDisplayConditions
        {
            get => _applyDisplayConditions;
            set
            {
                _applyDisplayConditions = value;
                this.RaisePropertyChanged(nameof(ApplyDisplayConditions));
            }
        }

        public bool CloneByCustomFilter
        {
            get => _cloneByCustomFilter;
            set
            {
                _cloneByCustomFilter = value;
                this.RaisePropertyChanged(nameof(CloneByCustomFilter));
            }
        }
        public Model.Filter CustomFilter
        {
            get => _customFilter;
            set
            {
                _customFilter = value;
                this.RaisePropertyChanged(nameof(CustomFilter));
            }
        }
        public string Suffix
        {
            get => _suffix;
            set
            {
                _suffix = value;
                this.RaisePropertyChanged(nameof(Suffix));
            }
        }
        public string Prefix
        {
            get => _prefix;
            set
            {
                _prefix = value;
                this.RaisePropertyChanged(nameof(Prefix));
            }
        }

        public string SubstringToReplace
        {
            get => _substringToReplace;
            set
            {
                _substringToReplace = value;
                this.RaisePropertyChanged(nameof(SubstringToReplace));
            }
        }

        public string ReplaceStringValue
        {
            get => _replaceStringValue;
            set
            {
                _replaceStringValue = value;
                this.RaisePropertyChanged(nameof(ReplaceStringValue));
            }
        }

        /// <summary>
        /// Ignores columnName, so every bound property reports the same message at once. A naming
        /// rule counts if the prefix or suffix is non-blank, or if both replace fields are.
        /// Example: prefix and suffix blank, SubstringToReplace "a", ReplaceStringValue blank gives
        /// WrongNamingRules.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (CloneByCustomFilter)
                {
                    if (string.IsNullOrWhiteSpace(this.Prefix)
                        && string.IsNullOrWhiteSpace(this.Suffix)
                        && (string.IsNullOrWhiteSpace(this.SubstringToReplace)
                            || string.IsNullOrWhiteSpace(this.ReplaceStringValue)))
                        return Properties.PopupHudEditor.WrongNamingRules;
                    // Checked only after the naming rule passes, so at most one message is
                    // reported at a time.
                    if (this.CustomFilter == null)
                        return Properties.PopupHudEditor.SelectFilterTemplate;
                }
                // In parameter mode nothing is validated, so every property reports no error.
                return null;
            }
        }

        /// <summary>
        /// Same checks in the same order as the indexer, reported for the whole object.
        /// </summary>
        public string Error
        {
            get
            {
                if (CloneByCustomFilter)
                {
                    if (string.IsNullOrWhiteSpace(this.Prefix) &&
                        string.IsNullOrWhiteSpace(this.Suffix) &&
                        (string.IsNullOrWhiteSpace(this.SubstringToReplace)
                         || string.IsNullOrWhiteSpace(this.ReplaceStringValue)))
                        return Properties.PopupHudEditor.WrongNamingRules;
                    if (this.CustomFilter == null)
                        return Properties.PopupHudEditor.SelectFilterTemplate;
                }
                return null;
            }
        }

        public ICommand CreateCustomFilterCommand
        {
            get => _createCustomFilterCommand;
            set => _createCustomFilterCommand = value;
        }
        public ICommand RemoveCustomFilterCommand
        {
            get => _removeCustomFilterCommand;
            set => _removeCustomFilterCommand = value;
        }

        void CreateCustomFilterCommand_Action()
        {
            // Opens the filter editor on a new empty filter. A null result leaves the current
            // template in place.
            Model.Filter customFilter = Workflow.Get<IMultiEntityEditorService<Model.Filter>>().ShowEditorDialog(new Model.Filter());
            if (customFilter == null)
                return;

            CustomFilter = customFilter;
        }

        /// <summary>
        /// Setting the template to null turns validation back to SelectFilterTemplate in custom
        /// filter mode.
        /// </summary>
        void RemoveCustomFilterCommand_Action() => CustomFilter = null;

        /// <summary>
        /// The remove command is enabled only while a template filter is set.
        /// </summary>
        bool RemoveCustomFilterCommand_CanExecuteAction() => this.CustomFilter != null;
    }
}
