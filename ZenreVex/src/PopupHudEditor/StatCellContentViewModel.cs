/*
 * SetModel copies a stat cell model's entity id, font, alignment, popup flag and vs-hero switches
 * into properties; GetModel writes the edited values back into the model it is given and returns
 * it. SetModel does not touch colour ranges or the colour-dependency filter: their properties
 * build them from Model on first read, so a cell whose ranges were never opened saves the model's
 * own list. The assigned-popup dialog exists only once IsPopupAssigned has been switched on. Only
 * the font options receive the undo manager.
 */
using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Base for cells showing the value of one entity of type T; it copies the entity id, font,
    /// colour ranges, colour dependency filter, alignment and the linked popup between the view
    /// model and a StatCellContent&lt;T&gt;, as SystemStatCellContentViewModel does for system stats.
    /// </summary>
    public class StatCellContentViewModel<T> : global::Common.ViewModelBase<StatCellContent<T>>,
        IMultiEntityContainer<T>, IHasAlignment, IHasTemplatableFontOptionsViewModel
        where T : MultiEntity
    {
        /// <summary>
        /// Given to every font options view model SetModel makes, so it has to be stored before
        /// SetModel first runs.
        /// </summary>
        readonly UndoRedoManager undoRedoManager;
        int entityId;
        TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;
        /// <summary>
        /// Null until ColorRanges is first read; GetModel then falls back to the model's own
        /// ranges.
        /// </summary>
        ListViewModel<ColorRange, ColorRangeViewModel> colorRanges;
        bool isColorDependsOnAnotherFilter;
        /// <summary>
        /// Null until FilterToGetColor is first read.
        /// </summary>
        SelectableMultiEntityViewModel<Filter> filterToGetColor;
        HorizontalAlignment horizontalAlignment;
        VerticalAlignment verticalAlignment;
        bool isPopupAssigned;
        AssignedPopupDialogViewModel assignedPopupDialog;
        bool doNotShowVsHeroStatInScopes;
        bool doNotSubstituteByVsHeroStat;

        public StatCellContentViewModel(StatCellContent<T> model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            this.undoRedoManager = undoRedoManager;
            // Runs only after undoRedoManager is assigned, because SetModel hands it to the font
            // options.
            SetModel(model);
        }

        public override void SetModel(StatCellContent<T> model)
        {
            // Setting EntityId also raises a change for Entity, so a bound name refreshes with it.
            EntityId = model.EntityId;
            try
            {
                // With no font options stored, the default font is wrapped in a new Templatable
                // and used.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                    model.TemplatableFontOptions ?? new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                    x => new FontOptionsViewModel(x),
                    undoRedoManager);
            }
            catch (System.InvalidOperationException)
            {
                // Font options that cannot be built (a template no longer loaded) give the default
                // font, as in SystemStatCellContentViewModel.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                    new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                    x => new FontOptionsViewModel(x),
                    undoRedoManager);
            }

            // Only the switch is derived here: a dependency id that passes IsValidEntityId<Filter>
            // turns it on, while the filter itself is read lazily by FilterToGetColor.
            IsColorDependsOnAnotherFilter = model.ColorRangesDependancyId.IsValidEntityId<Filter>();
            HorizontalAlignment = model.HorizontalAlignment;
            VerticalAlignment = model.VerticalAlignment;
            // Setting this to true creates the assigned-popup dialog from the model's
            // AssignedPopupId, if there is no dialog yet.
            IsPopupAssigned = model.IsPopupAssigned;
            DoNotShowVsHeroStatInScopes = model.DoNotShowVsHeroStatInScopes;
            DoNotSubstituteByVsHeroStat = model.DoNotSubstituteByVsHeroStat;
        }

        public override StatCellContent<T> GetModel(StatCellContent<T> model)
        {
            model.EntityId = EntityId;
            // Colour ranges never opened keep the model's; an empty list is saved as null.
            model.ColorRanges = colorRanges?.GetModel() ?? Model.ColorRanges;
            if (model.ColorRanges?.Count == 0)
                model.ColorRanges = null;

            // The switch off, or on with no filter picked, saves 0; switched on with a picked
            // filter whose Id is 12, it saves 12.
            model.ColorRangesDependancyId = IsColorDependsOnAnotherFilter ? FilterToGetColor?.GetModel()?.Id ?? 0 : 0;
            model.HorizontalAlignment = HorizontalAlignment;
            model.VerticalAlignment = VerticalAlignment;
            // Assigned only with a popup picked; otherwise AssignedPopupId stays as it was.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if (model.IsPopupAssigned)
                model.AssignedPopupId = AssignedPopupDialog.AssigenPopupId;
            model.DoNotShowVsHeroStatInScopes = DoNotShowVsHeroStatInScopes;
            model.DoNotSubstituteByVsHeroStat = DoNotSubstituteByVsHeroStat;
            // Whatever GetModelOrNull returns is stored; a null stored here is read back by
            // SetModel as the default font.
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();
            return model;
        }

        public int EntityId
        {
            get { return entityId; }
            set
            {
                entityId = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(Entity));
            }
        }

        /// <summary>
        /// Gives the non-generic interface the same id as the public property.
        /// </summary>
        int IMultiEntityContainer.EntityId => EntityId;

        /// <summary>
        /// Null when the id names no loaded entity.
        /// </summary>
        public T Entity => entityId.GetEntity<T>();

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get { return fontOptions; }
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
                // Built on first read from the model's ranges, or from an empty list when the
                // model has none; GetModel saves an empty list back as null.
                return colorRanges ??
                    (colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new List<ColorRange>()));
            }
            set
            {
                colorRanges = value;
                RaisePropertyChanged();
            }
        }

        public bool IsColorDependsOnAnotherFilter
        {
            get { return isColorDependsOnAnotherFilter; }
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
                // Built on first read from the model's dependency id and marked optional.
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
            get { return horizontalAlignment; }
            set
            {
                horizontalAlignment = value;
                RaisePropertyChanged();
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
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
                // Made on first switch-on and kept, so switching off and on keeps the choice.
                if (value && AssignedPopupDialog == null)
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                RaisePropertyChanged();
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get { return assignedPopupDialog; }
            set
            {
                assignedPopupDialog = value;
                RaisePropertyChanged();
            }
        }

        public bool DoNotShowVsHeroStatInScopes
        {
            get { return doNotShowVsHeroStatInScopes; }
            set
            {
                doNotShowVsHeroStatInScopes = value;
                RaisePropertyChanged();
            }
        }

        public bool DoNotSubstituteByVsHeroStat
        {
            get { return doNotSubstituteByVsHeroStat; }
            set
            {
                doNotSubstituteByVsHeroStat = value;
                RaisePropertyChanged();
            }
        }

        public override string ToString()
        {
            // Falls back to the type name and id when the id names no loaded entity, as in "Filter
            // 42".
            return Entity?.Name ?? $"{typeof(T).Name} {EntityId}";
        }
    }
}
