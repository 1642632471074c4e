/*
 * View model for a system-stat cell, exposing font options, color ranges, alignment and an
 * optional popup assignment for editing. SetModel copies values from a model into the properties,
 * while GetModel writes the edited state back into a given model object and returns it. Color
 * ranges and the filter used for coloring are built lazily from the original Model the first time
 * they are read. The assigned-popup dialog is created when IsPopupAssigned turns true, and its id
 * is saved only when nonzero. Subclasses supply the display Name, which ToString returns.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public abstract class SystemStatCellContentViewModel : global::Common.ViewModelBase<SystemStatCellContent>,
        IHasAlignment, IHasTemplatableFontOptionsViewModel
    {
        /// <summary>
        /// Handed to the font options view model built in SetModel, so it must be set before
        /// SetModel runs.
        /// </summary>
        readonly UndoRedoManager undoRedoManager;
        TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;
        ListViewModel<ColorRange, ColorRangeViewModel> colorRanges;
        bool isColorDependsOnAnotherFilter;
        SelectableMultiEntityViewModel<Filter> filterToGetColor;
        HorizontalAlignment horizontalAlignment;
        VerticalAlignment verticalAlignment;
        bool isPopupAssigned;
        AssignedPopupDialogViewModel assignedPopupDialog;

        protected SystemStatCellContentViewModel(SystemStatCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            // Stored before calling SetModel because SetModel builds the font options with it.
            this.undoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public override void SetModel(SystemStatCellContent model)
        {
            try
            {
                // A null model, or one without templatable font options, falls back to the default
                // font options.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                    model?.TemplatableFontOptions ?? new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                    x => new FontOptionsViewModel(x), // I dont think that it is possible to move that lambda into some field
                    undoRedoManager);
            }
            catch (System.InvalidOperationException ex)
            {

                // If building the view model throws InvalidOperationException, default options are
                // used instead.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                    new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                    x => new FontOptionsViewModel(x), // I dont think that it is possible to move that lambda into some field
                    undoRedoManager);
            }

            // Only sets the flag when the stored id is a valid filter id; otherwise the flag keeps
            // its current value.
            if (model.ColorRangesDependancyId.IsValidEntityId<Filter>())
            {
                IsColorDependsOnAnotherFilter = true;
            }

            HorizontalAlignment = model.HorizontalAlignment;
            VerticalAlignment = model.VerticalAlignment;

            IsPopupAssigned = model.IsPopupAssigned;
        }

        public override SystemStatCellContent GetModel(SystemStatCellContent model)
        {
            // If the color-range list was never built, the original Model's ranges are kept; an
            // empty list is then stored as null.
            model.ColorRanges = ColorRanges?.GetModel() ?? Model.ColorRanges;
            if (model.ColorRanges?.Count == 0)
            {
                model.ColorRanges = null;
            }

            model.HorizontalAlignment = HorizontalAlignment;
            model.VerticalAlignment = VerticalAlignment;

            // When the dependency is off, or no filter is selected, the stored id is 0.
            if (IsColorDependsOnAnotherFilter)
            {
                model.ColorRangesDependancyId = FilterToGetColor?.GetModel()?.Id ?? 0;
            }
            else
            {
                model.ColorRangesDependancyId = 0;
            }

            // A popup counts as assigned only if the flag is on and the dialog holds a nonzero id;
            // otherwise AssignedPopupId keeps whatever value the model already had.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0)!=0;
            if (model.IsPopupAssigned)
            {
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            }


            model.TemplatableFontOptions = FontOptions.GetModelOrNull();

            return model;
        }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get
            {
                return fontOptions;
            }
            set
            {
                fontOptions = value;
                RaisePropertyChanged();
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
        {
            get
            {
                // Built on first read from the original Model's ranges, or from an empty list when
                // those are null; SetModel does not rebuild it.
                return colorRanges ?? 
                    (colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new System.Collections.Generic.List<ColorRange>()));
            }
            set
            {
                colorRanges = value;
                RaisePropertyChanged();
            }
        }

        public bool IsColorDependsOnAnotherFilter
        {
            get
            {
                return isColorDependsOnAnotherFilter;
            }
            set
            {
                isColorDependsOnAnotherFilter = value;
                RaisePropertyChanged();
            }
        }

        public SelectableMultiEntityViewModel<Filter> FilterToGetColor
        {
            get
            {
                // Built on first read from the entity found by the model's dependency id, marked
                // optional so that no filter may be chosen.
                return filterToGetColor ?? 
                    (filterToGetColor = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.GetEntity<Filter>(), isOptional: true));
            }
            set
            {
                filterToGetColor = value;
                RaisePropertyChanged();
            }
        }



        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return horizontalAlignment;
            }

            set
            {
                horizontalAlignment = value;
                RaisePropertyChanged();
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return verticalAlignment;
            }

            set
            {
                verticalAlignment = value;
                RaisePropertyChanged();
            }
        }

        public bool IsPopupAssigned
        {
            get { return isPopupAssigned; }
            set
            {
                isPopupAssigned = value;

                // The dialog is made once, from the model's stored popup id; clearing the flag
                // keeps it, so its choice survives toggling.
                if (value && AssignedPopupDialog == null)
                {
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                }

                RaisePropertyChanged();
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get
            {
                return assignedPopupDialog;
            }
            set
            {
                assignedPopupDialog = value;
                RaisePropertyChanged();
            }
        }



        public override string ToString()
        {
            // Shows the cell by its subclass-defined Name.
            return Name;
        }

        public abstract string Name { get; }

        
    }
}
