/*
 * Holds the editable state of one table cell (grid position and spans, content, background,
 * border, padding, alignment and display options), loaded from a StatsTableCell by SetModel and
 * written back by GetModel. Most edits go through methods that first push a closure onto
 * UndoRedoManager holding the old value and then apply the new one, so an undo calls the same
 * method with the old value. Focus, selection and highlight changes raise events and call into the
 * parent StatsTableViewModel, which coordinates the other cells. Drag and drop hands filters,
 * badges, expression stats or whole cells to the Receive methods, which replace this cell's
 * content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex;
using ZenreVex.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// View model for one cell. The constructor must set ParentTable and UndoRedoManager before
    /// SetModel runs, because SetModel builds background, border and content view models that are
    /// handed the manager.
    /// </summary>
    public class StatsTableCellViewModel : ViewModelBase<StatsTableCell>, IFocusable<StatsTableCellViewModel>, IDropReceiver<Filter>,
        IDropReceiver<Badge>, IDropReceiver<ExpressionStat>, IHasDisplayOptionsViewModel, ISelectable<StatsTableCellViewModel>, IMultipleDragSource,
        IDropReceiver<StatsTableCellViewModel>, IHasIsDisplayOptionsHidden
    {
        /// <summary>
        /// Shared with the content, background and border view models built for this cell; each
        /// undoable method below pushes onto it.
        /// </summary>
        [CompareIgnore]
        public UndoRedoManager UndoRedoManager;
        #region Events
        public event Action<StatsTableCellViewModel> GotFocus;
        public event Action<StatsTableCellViewModel> LostFocus;
        public event Action<StatsTableCellViewModel> Unselected;
        public event Action<StatsTableCellViewModel> Selected;
        public event Action<StatsTableCellViewModel> DisplayOptionsChanged;
        public event Action<StatsTableCellViewModel> IsHighLightedChanged;
        #endregion

        /// <summary>
        /// Minimum content size for each spanned column or row, before padding is added;
        /// SetMinSize, SetMinWidth and SetMinHeight scale these by the spans.
        /// </summary>
        public const double MinContentWidth = 25, MinContentHeight = 19;

        /// <summary>
        /// Only stored here from the constructor argument; nothing in this class reads it.
        /// </summary>
        public bool IsHightlightedUntilMouseLeave;

        private int column;
        private int row;
        private int columnSpan;
        private int rowSpan;

        private bool isFocused;
        private bool isSelected;
        private bool hasKeyboardFocus;

        /// <summary>
        /// Holds the content view model. Its Parent is pointed back at this cell whenever it is
        /// assigned.
        /// </summary>
        private ViewModelBase content;

        private double minWidth;
        private double minHeight;
        private StatsTableViewModel parentTable;

        private Thickness padding;
        private Thickness selectionBorderThickness;

        /// <summary>
        /// Created lazily by the AlignmentDialog getter. While it is null, GetModel leaves the
        /// model's alignment untouched and GetStyle falls back to Model.
        /// </summary>
        private AlignmentDialogViewModel alignmentDialog;

        /// <summary>
        /// Created lazily by the DisplayOptions getter from Model.DisplayOptions. GetModel uses it
        /// only if it already exists.
        /// </summary>
        private DisplayOptionsViewModel displayOptions;
        private bool isDisplayOptionsHidden;
        private bool isDisplayOptionsMarkerShown;

        private double actualWidth;
        private double actualHeight;

        private bool isHighLighted;

        private TemplatableViewModel<CellBackground, CellBackgroundViewModel> background;
        private TemplatableViewModel<BorderOptions, BorderOptionsViewModel> border;
        private Thickness borderThickness;
        private bool showOnlyOnHero;
        private bool isFold;
        private bool isSelectionHighlighted;

        public StatsTableCellViewModel(StatsTableViewModel parentTable, StatsTableCell model, UndoRedoManager undoRedoManager, bool isHightlightedUntilMouseLeave = false)
            : base(model, false, parentTable)
        {
            ParentTable = parentTable;
            UndoRedoManager = undoRedoManager;
            IsHightlightedUntilMouseLeave = isHightlightedUntilMouseLeave;
            SetModel(model);
        }

        /// <summary>
        /// Order matters: the span setters compute MinWidth and MinHeight with the old padding, and
        /// the Padding setter then runs SetMinSize, so both minimums include the new padding.
        /// Alignment and display options are not loaded here; they are read from Model when their
        /// view models are first created.
        /// </summary>
        public override void SetModel(StatsTableCell model)
        {
            Column = model.Column;
            Row = model.Row;
            ColumnSpan = model.ColumnSpan;
            RowSpan = model.RowSpan;
            SetBackground(model);
            SetBorder(model);
            Padding = model.Padding.ToThickness();
            SetContent(model);
            IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
            ShowOnlyOnHero = model.ShowOnlyOnHero;
        }

        private void SetContent(StatsTableCell m)
        {
            // A cell with no stored content gets an empty TextCellContent, so Content is not left
            // null after loading. This sets Content directly and pushes no undo entry.
            Content = EditorFactory.GetViewModel(m.Content ?? new TextCellContent(), UndoRedoManager, this);
        }

        private void SetBackground(StatsTableCell m)
        {
            // Uses the stored background only if it is non-null and IsValid; otherwise, or if
            // building the view model throws InvalidOperationException, it falls back to
            // CellBackground.Default.
            try
            {
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    m.Background?.IsValid() ?? false
                        ? m.Background
                        : new Templatable<CellBackground>(CellBackground.Default), x => new CellBackgroundViewModel(x),
                    UndoRedoManager, null);
            }
            catch (InvalidOperationException)
            {
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    new Templatable<CellBackground>(CellBackground.Default), x => new CellBackgroundViewModel(x),
                    UndoRedoManager, null);
            }

            // BorderThickness is loaded here, not in SetBorder.
            BorderThickness = m.BorderThickness.ToThickness();
        }
        private void SetBorder(StatsTableCell m)
        {
            // Same fallback pattern as SetBackground: an invalid or missing border, or an
            // InvalidOperationException, yields a view model over new BorderOptions().
            try
            {
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    m.Border != null && m.Border.IsValid() ? m.Border : new Templatable<BorderOptions>(new BorderOptions()), x => new BorderOptionsViewModel(x),
                    UndoRedoManager, null);
            }
            catch (InvalidOperationException)
            {
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    new Templatable<BorderOptions>(new BorderOptions()), x => new BorderOptionsViewModel(x),
                    UndoRedoManager, null);
            }
        }

        /// <summary>
        /// Writes this cell's current state into the given model and returns it. Alignment is
        /// copied only if the alignment dialog was created. Display options come from their view
        /// model if one exists, otherwise from the stored model.
        /// </summary>
        public override StatsTableCell GetModel(StatsTableCell model)
        {
            model.Column = Column;
            model.Row = Row;
            model.RowSpan = RowSpan;
            model.ColumnSpan = ColumnSpan;
            model.Background = Background.GetModelOrNull();
            model.Border = Border.GetModelOrNull();
            model.BorderThickness = BorderThickness.ToSerializableThickness();
            model.Padding = Padding.ToSerializableThickness();
            model.Content = Content.GetModelBase() as ProtoObject;
            if (alignmentDialog != null)
            {
                model.VerticalAlignment = alignmentDialog.VerticalAlignment;
                model.HorizontalAlignment = alignmentDialog.HorizontalAlignment;
            }

            model.DisplayOptions = displayOptions?.GetModel() ?? Model.DisplayOptions;
            // When the opportunities range is not zero to infinity and the filter id was not set
            // by hand, the filter id follows the content. For example, content that is an
            // IFilterContainer with FilterId 7 gives OpportuniesFilterId 7.
            if (model.DisplayOptions != null && !model.DisplayOptions.Opportunities.IsZeroToInf &&
                !model.DisplayOptions.IsOpportunityFilterIdSetManually)
            {
                if (model.Content is IFilterContainer)
                    model.DisplayOptions.OpportuniesFilterId = (model.Content as IFilterContainer).FilterId;
            }

            // Display options are dropped (set to null) when they are default, or when the content
            // reports itself as default through IHasIsDefault.
            if (model.DisplayOptions == null || model.DisplayOptions.IsDefault() ||
                (model.Content is IHasIsDefault && (model.Content as IHasIsDefault).IsDefault()))
            {
                model.DisplayOptions = null;
            }

            model.ShowOnlyOnHero = ShowOnlyOnHero;
            return model;
        }
        #region Alignment
        /// <summary>
        /// Alignment starts from the stored model. PreviewAlignmentChanged records an undo entry
        /// before the change, and AlignmentChanged applies it to the content.
        /// </summary>
        private void CreateAlignmentDialog()
        {
            alignmentDialog = new AlignmentDialogViewModel(Model.VerticalAlignment, Model.HorizontalAlignment);
            alignmentDialog.AlignmentChanged += OnAlignmentChanged;
            alignmentDialog.PreviewAlignmentChanged += OnPreviewAlignmentChanged;
        }
        /// <summary>
        /// Three handlers are added to Changed in this order, and they run in that order.
        /// OnDisplayOptionsChangedUpdateMarker runs last, so its marker rule is the one left in
        /// effect.
        /// </summary>
        private void CreateDisplayOptions()
        {
            displayOptions = new DisplayOptionsViewModel(Model.DisplayOptions ?? new DisplayOptions());
            displayOptions.Changed += OnDisplayOptionsChanged;
            displayOptions.ModelUpdated += OnDisplayOptionsModelUpdated;
            displayOptions.Changed += OnDisplayOptionsChangedUpdateMarker;
        }
        #endregion
        public int Column
        {
            get { return column; }
            set
            {
                column = value;
                RaisePropertyChanged(nameof(Column));
            }
        }
        public int Row
        {
            get { return row; }
            set
            {
                row = value;
                RaisePropertyChanged(nameof(Row));
            }
        }
        /// <summary>
        /// Changing the span recomputes MinWidth. For example, ColumnSpan 2 with padding 3 on the
        /// left and right gives 25 * 2 + 6 = 56.
        /// </summary>
        public int ColumnSpan
        {
            get { return columnSpan; }
            set
            {
                columnSpan = value;
                SetMinWidth();
                RaisePropertyChanged(nameof(ColumnSpan));
            }
        }
        /// <summary>
        /// Changing the span recomputes MinHeight. For example, RowSpan 3 with no vertical padding
        /// gives 19 * 3 = 57.
        /// </summary>
        public int RowSpan
        {
            get { return rowSpan; }
            set
            {
                rowSpan = value;
                SetMinHeight();
                RaisePropertyChanged(nameof(RowSpan));
            }
        }
        public bool IsFocused
        {
            get { return isFocused; }
            set
            {
                // Setting the same value again returns early, so the focus events fire only on a
                // real change.
                if (isFocused == value)
                    return;
                isFocused = value;
                RaisePropertyChanged(nameof(IsFocused));

                if (value)
                {
                    GotFocus?.Invoke(this);
                    SelectionBorderThickness = new Thickness(1);
                    // Reading DisplayOptions here creates the display options view model if it
                    // does not exist yet. The marker is shown only when the options differ from
                    // the defaults.
                    if (!DisplayOptions.GetModel().IsDefault())
                        IsDisplayOptionsMarkerShown = true;
                }
                else
                {
                    // Keyboard focus is cleared before LostFocus fires, so handlers already see
                    // HasKeyboardFocus as false.
                    HasKeyboardFocus = false;
                    LostFocus?.Invoke(this);
                    IsDisplayOptionsMarkerShown = false;
                    SelectionBorderThickness = new Thickness(0);
                }
            }
        }
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // There is no early return. Selected or Unselected, and the matching parent
                // callback, fire on every assignment, even if the value is unchanged.
                if (!value)
                {
                    Unselected?.Invoke(this);
                    ParentTable.OnCellUnselected(this);
                    // isSelected still holds the previous value here, so the marker is hidden only
                    // if the cell was already unselected and is not focused.
                    if (!isSelected && !IsFocused)
                        IsDisplayOptionsMarkerShown = false;
                }
                else
                {
                    Selected?.Invoke(this);
                    ParentTable.OnCellSelected(this);
                }

                // Only OnCellSelectedChanged waits for an actual change in the flag.
                bool hasChanged = isSelected != value;
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
                if(hasChanged)
                    ParentTable.OnCellSelectedChanged(this);
            }
        }
        public bool HasKeyboardFocus
        {
            get { return hasKeyboardFocus; }
            set
            {
                if (hasKeyboardFocus == value)
                    return;
                hasKeyboardFocus = value;
                RaisePropertyChanged(nameof(HasKeyboardFocus));
            }
        }
        public void Select()
        {
            IsSelected = true;
        }
        public ViewModelBase Content
        {
            get { return content; }
            set
            {
                content = value;
                // Makes the content's Parent point at this cell. A null value is stored without a
                // parent.
                if (value != null)
                    value.Parent = this;
                RaisePropertyChanged(nameof(Content));
            }
        }

        public double MinWidth
        {
            get { return minWidth; }
            set
            {
                minWidth = value;
                RaisePropertyChanged(nameof(MinWidth));
            }
        }
        public double MinHeight
        {
            get { return minHeight; }
            set
            {
                minHeight = value;
                RaisePropertyChanged(nameof(MinHeight));
            }
        }

        public StatsTableViewModel ParentTable
        {
            get { return parentTable; }
            set
            {
                parentTable = value;
                RaisePropertyChanged(nameof(ParentTable));
            }
        }

        public Thickness Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                // Padding changes both minimums at once, because padding adds to the width and the
                // height.
                SetMinSize();
                RaisePropertyChanged(nameof(Padding));
            }
        }
        public Thickness SelectionBorderThickness
        {
            get { return selectionBorderThickness; }
            set
            {
                selectionBorderThickness = value;
                RaisePropertyChanged(nameof(SelectionBorderThickness));
            }
        }
        public AlignmentDialogViewModel AlignmentDialog
        {
            get
            {
                // Lazy creation; reading this property from GetStyle callers or ApplyStyle creates
                // the dialog and subscribes its handlers.
                if (alignmentDialog == null)
                    CreateAlignmentDialog();
                return alignmentDialog;
            }
            set
            {
                alignmentDialog = value;
                RaisePropertyChanged(nameof(AlignmentDialog));
            }
        }
        public DisplayOptionsViewModel DisplayOptions
        {
            get
            {
                // Lazy creation means any read, including the IsFocused setter and the display
                // options handlers, builds the view model from Model.DisplayOptions or from new
                // defaults.
                if (displayOptions == null)
                    CreateDisplayOptions();
                return displayOptions;
            }
            set
            {
                displayOptions = value;
                RaisePropertyChanged(nameof(DisplayOptions));
            }
        }

        public bool IsDisplayOptionsHidden
        {
            get { return isDisplayOptionsHidden; }
            set
            {
                isDisplayOptionsHidden = value;
                RaisePropertyChanged(nameof(IsDisplayOptionsHidden));
            }
        }
        public bool IsDisplayOptionsMarkerShown
        {
            get { return isDisplayOptionsMarkerShown; }
            set
            {
                isDisplayOptionsMarkerShown = value;
                RaisePropertyChanged(nameof(IsDisplayOptionsMarkerShown));
            }
        }
        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            get { return actualWidth; }
            set
            {
                actualWidth = value;
                RaisePropertyChanged(nameof(ActualWidth));
            }
        }
        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            get { return actualHeight; }
            set
            {
                actualHeight = value;
                RaisePropertyChanged(nameof(ActualHeight));
            }
        }
        public bool IsHighLighted
        {
            get { return isHighLighted; }
            set
            {
                // IsHighLightedChanged fires only when the flag actually flips.
                if (isHighLighted != value)
                {
                    isHighLighted = value;
                    RaisePropertyChanged(nameof(IsHighLighted));

                    IsHighLightedChanged?.Invoke(this);
                }
            }
        }

        public TemplatableViewModel<CellBackground, CellBackgroundViewModel> Background
        {
            get { return background; }
            set
            {
                background = value;
                RaisePropertyChanged(nameof(Background));
            }
        }
        public TemplatableViewModel<BorderOptions, BorderOptionsViewModel> Border
        {
            get { return border; }
            set
            {
                border = value;
                RaisePropertyChanged(nameof(Border));
            }
        }

        public Thickness BorderThickness
        {
            get { return borderThickness; }
            set
            {
                borderThickness = value;
                RaisePropertyChanged(nameof(BorderThickness));
            }
        }

        /// <summary>
        /// The last column the cell covers.
        /// </summary>
        public int ColumnRange => Column + ColumnSpan - 1;

        /// <summary>
        /// The last row the cell covers.
        /// </summary>
        public int RowRange => Row + RowSpan - 1;

        /// <summary>
        /// A copy of the cell's model as it is now edited.
        /// </summary>
        public StatsTableCell Proto => GetModel();

        /// <summary>
        /// The display options marker of a cell folded into a selection is hidden; the selection
        /// shows one marker for all its cells.
        /// </summary>
        public bool IsFold
        {
            // Folding hides the marker. Unfolding does not bring it back; another display options
            // event or focus change has to do that.
            get { return isFold; }
            set
            {
                isFold = value;
                if (value)
                    IsDisplayOptionsMarkerShown = false;
                RaisePropertyChanged(nameof(IsFold));
            }
        }

        /// <summary>
        /// The cell is among those a dragged postflop diagram would take.
        /// </summary>
        public bool IsSelectionHighlighted
        {
            get { return isSelectionHighlighted; }
            set
            {
                isSelectionHighlighted = value;
                RaisePropertyChanged(nameof(IsSelectionHighlighted));
            }
        }

        public bool ShowOnlyOnHero
        {
            get { return showOnlyOnHero; }
            set { showOnlyOnHero = value;
                RaisePropertyChanged(nameof(ShowOnlyOnHero));
            }
        }

        private void SetMinSize()
        {
            // The minimum for each axis is content minimum times span plus the padding on both
            // sides.
            MinWidth = MinContentWidth * ColumnSpan + padding.Left + padding.Right;
            MinHeight = MinContentHeight * RowSpan + padding.Top + padding.Bottom;
        }
        private void SetMinWidth()
        {
            MinWidth = MinContentWidth * ColumnSpan + padding.Left + padding.Right;
        }
        private void SetMinHeight()
        {
            MinHeight = MinContentHeight * RowSpan + padding.Top + padding.Bottom;
        }
        private void OnPreviewAlignmentChanged(AlignmentDialogViewModel sender, AlignmentDialogChangedEventArgs args)
        {
            // Runs before the alignment changes, so the pushed undo entry restores the dialog's
            // previous alignment.
            AlignmentBackup();
        }
        private void OnAlignmentChanged(AlignmentDialogViewModel sender, AlignmentDialogChangedEventArgs args)
        {
            // Passes the new alignment to SetAlignment, which pushes a second undo entry only if
            // the content implements IHasAlignment.
            SetAlignment(args.HorizontalAlignment, args.VerticalAlignment);
        }
        private void AlignmentBackup()
        {
            AlignmentArgs s = new AlignmentArgs();
            s.verticalAlignBuf = AlignmentDialog.VerticalAlignment;
            s.horizontalAlignBuf = AlignmentDialog.HorizontalAlignment;
            // The undo closure calls Align on the dialog of the cell it is given, with the values
            // captured before the change.
            UndoRedoManager.Push(x => x.AlignmentDialog.Align(s.verticalAlignBuf, s.horizontalAlignBuf), this, "");
        }
        /// <summary>
        /// Runs on ModelUpdated whether or not the options are being set internally. The marker
        /// shows only for non-default options on a focused cell.
        /// </summary>
        private void OnDisplayOptionsModelUpdated()
        {
            DisplayOptionsChanged?.Invoke(this);
            IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault() && IsFocused;
        }
        /// <summary>
        /// This event is invoked when display options where changed by user(not by internal logic, like for example selecting new cell).
        /// </summary>
        private void OnDisplayOptionsChanged()
        {
            // Changes made while the view model is loading its model (IsSettingModel) are ignored
            // here.
            if (DisplayOptions.IsSettingModel)
                return;
            DisplayOptionsChanged?.Invoke(this);
            IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault() && IsFocused;
        }
        private void OnDisplayOptionsChangedUpdateMarker()
        {
            DisplayOptionsChanged?.Invoke(this);
            // Unlike the two handlers above, this also shows the marker on a selected cell when it
            // is the only selected cell in the parent table.
            IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault() && (IsFocused || IsSelected && ParentTable.SelectedCells.Count == 1);
        }
        /// <summary>
        /// Tests whether the given block overlaps this cell. A one-by-one query uses inclusive
        /// bounds. For example, Column 2 and ColumnSpan 3 cover columns 2 to 4, so column 4 matches
        /// and column 5 does not. Larger blocks go to Rect.OverlayedBy.
        /// </summary>
        public bool Intersects(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            if (columnSpan == 1 && rowSpan == 1)
            {
                if (Column > column)
                    return false;
                if (column >Column + ColumnSpan - 1)
                    return false;
                if (Row > row)
                    return false;
                return row <= Row + RowSpan - 1;
            }

            return new Rect(column, row, columnSpan, rowSpan).OverlayedBy(new Rect(Column, Row, ColumnSpan, RowSpan));
        }

        /// <summary>
        /// Pushes the opposite delta, then applies the change. For example, delta 2 on span 1 gives
        /// span 3, and the undo calls IncrementColumnSpan(-2), bringing it back to 1.
        /// </summary>
        public void IncrementColumnSpan(int delta)
        {
            IncrementTableArgs s = new IncrementTableArgs();
            s.delta = delta;
            UndoRedoManager.Push(x => x.IncrementColumnSpan(-s.delta), this, "");
            ColumnSpan += s.delta;
        }
        /// <summary>
        /// Same inverse-delta undo as IncrementColumnSpan, applied to RowSpan.
        /// </summary>
        public void IncrementRowSpan(int delta)
        {
            IncrementTableArgs s = new IncrementTableArgs();
            s.delta = delta;
            UndoRedoManager.Push(x => x.IncrementRowSpan(-s.delta), this, "");
            RowSpan += s.delta;
        }
        public void DecrementColumnSpan()
        {
            IncrementColumnSpan(-1);
        }
        public void DecrementRowSpan()
        {
            IncrementRowSpan(-1);
        }
        /// <summary>
        /// Only the cell's top-left position (Column, Row) is tested against the inclusive bounds;
        /// the spans are ignored.
        /// </summary>
        public bool IsInRectangle(int minColumn, int minRow, int maxColumn, int maxRow)
        {
            if (minColumn > Column)
                return false;
            if (Column > maxColumn)
                return false;
            if (minRow > Row)
                return false;
            return Row <= maxRow;
        }
        /// <summary>
        /// Captures the old span in buf before assigning, so the pushed closure restores it.
        /// </summary>
        public void SetColumnSpan(int columnSpan)
        {
            IncrementTableArgs s = new IncrementTableArgs();
            s.buf = ColumnSpan;
            UndoRedoManager.Push(x => SetColumnSpan(s.buf), this, "");
            ColumnSpan = columnSpan;
        }
        /// <summary>
        /// Captures the old RowSpan and pushes a closure that sets it back on the target cell, then
        /// applies the new value.
        /// </summary>
        public void SetRownSpan(int rowSpan)
        {
            IncrementTableArgs s = new IncrementTableArgs();
            s.buf = RowSpan;
            UndoRedoManager.Push(x => x.SetRownSpan(s.buf), this, "");
            RowSpan = rowSpan;
        }
        public bool IsEmpty()
        {
            // Null content, or text content whose Text is null, empty or only whitespace (for
            // example " "), counts as empty. Any other content type counts as filled.
            return Content == null || (Content is TextCellContentViewModel &&
                                      string.IsNullOrWhiteSpace((Content as TextCellContentViewModel).Text));
        }
        /// <summary>
        /// The font options and background are cloned, so later edits to this cell do not change
        /// the returned style. Alignment comes from the dialog if it exists, otherwise from the
        /// stored model.
        /// </summary>
        public CellStyle GetStyle()
        {
            CellStyle style = new CellStyle();
            if (Content is IHasTemplatableFontOptionsViewModel)
                style.FontOptions = (Content as IHasTemplatableFontOptionsViewModel).FontOptions.GetModel().CloneByProto();
            style.VerticalAlignment = alignmentDialog?.VerticalAlignment ?? Model.VerticalAlignment;
            style.HorizontalAlignment = alignmentDialog?.HorizontalAlignment ?? Model.HorizontalAlignment;
            style.Background = Background.GetModel().CloneByProto();
            return style;
        }
        public bool HasStyle()
        {
            return Content is IHasFontOptionsViewModel || Content is IHasAlignment;
        }

        /// <summary>
        /// The current style is captured first, so the undo reapplies it in full. Font options are
        /// set only when the style has them and the content supports templatable fonts. Alignment
        /// goes through AlignmentDialog, creating it if needed.
        /// </summary>
        public void ApplyStyle(CellStyle style)
        {
            ApplyStyleArgs s = new ApplyStyleArgs();
            s.styleBuf = GetStyle();
            UndoRedoManager.Push(x => x.ApplyStyle(s.styleBuf), this, "");
            if (style.FontOptions != null && Content is IHasTemplatableFontOptionsViewModel)
                (Content as IHasTemplatableFontOptionsViewModel).FontOptions.SetModel(style.FontOptions);
            AlignmentDialog.Align(style.VerticalAlignment, style.HorizontalAlignment);
            Background.SetModel(style.Background);
        }

        public void SetTextContent(string text)
        {
            // The new text content is created with this cell as its parent and goes through the
            // undoable SetContent.
            SetContent(new TextCellContentViewModel(new TextCellContent(text), UndoRedoManager, this, true));
        }
        public void SetContent(ViewModelBase content)
        {
            SetContentArgs s = new SetContentArgs();
            s.contentBuf = Content;
            // The undo closure restores the previous content view model instance itself, not a
            // rebuilt copy.
            UndoRedoManager.Push(x => x.SetContent(s.contentBuf), this, "");
            Content = content;
            content.Parent = this;
        }
        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            SetAlignmentArgs s = new SetAlignmentArgs();
            // Content without IHasAlignment is left alone and no undo entry is pushed.
            if (Content is IHasAlignment)
            {
                IHasAlignment alignment = (Content as IHasAlignment);
                s.horizontalBuf = alignment.HorizontalAlignment;
                s.verticalBuf = alignment.VerticalAlignment;
                UndoRedoManager.Push(x => x.SetAlignment(s.horizontalBuf, s.verticalBuf), this, "Cell.SetAlignment");
                alignment.HorizontalAlignment = horizontal;
                alignment.VerticalAlignment = vertical;
            }
        }

        public void SetActualSizeToDefault()
        {
            // Each size is the parent's summed widths of the spanned columns (or heights of the
            // spanned rows), but never less than the cell's minimum.
            ActualWidth = Math.Max(MinWidth, ParentTable.GetColumnsActualWidth(Column, ColumnSpan));
            ActualHeight = Math.Max(MinHeight, ParentTable.GetRowsActualHeight(Row, RowSpan));
        }
        public Rect GetMinResizingContainerBounds()
        {
            // The bounds are relative to the cell. The origin is moved back to the table's origin,
            // and the size is the cell's first column width and first row height.
            Rect cellBounds = ParentTable.GetCellBounds(this);
            return new Rect(-cellBounds.X, -cellBounds.Y, ParentTable.GetColumnActualWidth(Column),  ParentTable.GetRowActualHeight(Row));
        }
        public Rect GetMaxResizingContainerBounds()
        {
            Rect cellBounds = ParentTable.GetCellBounds(this);
            // The origin sits where the cell's last column and last row begin, relative to the
            // cell. The size runs from the cell's position to the table's far edges.
            return new Rect(cellBounds.Width - ParentTable.GetColumnActualWidth(Column + ColumnSpan - 1), cellBounds.Height - ParentTable.GetRowActualHeight(Row + RowSpan - 1), ParentTable.ActualWidth - cellBounds.X, ParentTable.ActualHeight - cellBounds.Y);
        }

        public void SetPadding(Thickness padding)
        {
            PaddingArgs s = new PaddingArgs();
            s.paddingBuf = Padding;
            UndoRedoManager.Push(x => x.SetPadding(s.paddingBuf), this, "SetCellPadding");
            Padding = padding;
        }

        public override string ToString()
        {
            return $"{Column},{Row} : {Content?.ToString() ?? "null"}";
        }

        public object GetDragData()
        {
            if (IsEmpty())
                return null;
            return this;
        }

        public void SetBorder(Thickness borderThicknes, BorderOptions customBorderOptions, Template<BorderOptions> template)
        {
            // Both changes are pushed inside one UndoTransaction: the thickness and the border
            // template values.
            using (new UndoTransaction(UndoRedoManager))
            {
                SetBorderThickness(borderThicknes);
                Border.SetValuesUndoable(customBorderOptions, template);
            }
        }
        public void SetBorderThickness(Thickness borderThickness)
        {
            SetBorderThicknessArgs s = new SetBorderThicknessArgs();
            s.borderThicknessBuf = BorderThickness;
            UndoRedoManager.Push(x => x.SetBorderThickness(s.borderThicknessBuf), this, "");
            BorderThickness = borderThickness;
        }

        public void UpdateBorder(BorderOptions borderOptions)
        {
            // Sides with zero thickness stay off. The sides that are on are rebuilt from
            // borderOptions.EdgeValue. No undo entry is pushed.
            BorderThickness = ThicknessHelper.Create(BorderThickness.Left > 0, BorderThickness.Top > 0, BorderThickness.Right > 0, BorderThickness.Bottom > 0).Multiply(borderOptions.EdgeValue);
        }

        public bool ContainsMultiEntity()
        {
            return Content is IMultiEntityContainer;
        }

        public int GetFilterId()
        {
            // Returns 0 when the content is not a filter container. The drag methods treat 0 as
            // "no filter".
            if (Content is IMultiEntityContainer<Filter>)
                return (Content as IMultiEntityContainer<Filter>).EntityId;
            return 0;
        }

        private void SetModelUndoable(StatsTableCell model)
        {
            SetModelUndoableArgs s = new SetModelUndoableArgs();
            // The backup is built from a clone of Model with the current view model state written
            // into it, and then cloned again. The undo entry therefore does not share objects with
            // the live model.
            s.modelBuf = GetModel(Model.CloneByProto()).CloneByProto();
            UndoRedoManager.Push(x => x.SetModelUndoable(s.modelBuf), this, "StatsTableCell.SetModelUndoable");
            SetModel(model);
        }

        public bool IsWide()
        {
            return ColumnSpan > 1 || RowSpan > 1;
        }

        /// <summary>
        /// A cell can drag itself (if it is not empty), its filter entity (if it has a non-zero
        /// filter id), both, or nothing.
        /// </summary>
        public List<object> GetDragDatas()
        {
            List<object> datas = new List<object>();
            if (!IsEmpty())
                datas.Add(this);
            int filterId = GetFilterId();
            if (filterId != 0)
                datas.Add(filterId.GetEntity<Filter>());
            return datas;
        }

        public bool OnDragOver(Filter filter)
        {
            // A null filter, filter id 0, or the filter already in this cell is refused. No
            // highlight is set in these cases.
            if (filter == null)
                return false;
            if (filter.Id == 0)
                return false;
            if (filter.Id == GetFilterId())
                return false;

            return OnMultiEntityDragOver(filter);
        }
        public bool OnDragOver(Badge badge)
        {
            // Dropping the badge that is already shown is refused. Any other badge is accepted.
            if (Content is BadgeCellContentViewModel)
            {
                if ((Content as BadgeCellContentViewModel).EntityId == badge?.Id)
                    return false;
            }
            return OnMultiEntityDragOver(badge);
        }

        public bool OnDragOver(ExpressionStat expressionStat)
        {
            if (Content is ExpressionStatCellContentViewModel)
            {
                if ((Content as ExpressionStatCellContentViewModel).EntityId == expressionStat?.Id)
                    return false;
            }
            return OnMultiEntityDragOver(expressionStat);
        }

        public bool OnDragOver(StatsTableCellViewModel cell)
        {
            // The cell is highlighted, after clearing the others, even when the drop is refused. A
            // cell is accepted only if it is a different cell with exactly the same column and row
            // spans.
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            if (cell == this || cell.ColumnSpan != ColumnSpan)
                return false;
            return cell.RowSpan == RowSpan;
        }
        public bool OnMultiEntityDragOver(MultiEntity entity)
        {
            // Clears every other highlight first, so only one cell is highlighted during a drag.
            // Any entity that gets this far is accepted.
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            return true;
        }

        public void Receive(Badge badge)
        {
            // The highlight from the drag is cleared before the content is replaced through the
            // undoable SetContent.
            IsHighLighted = false;
            SetContent(new BadgeCellContentViewModel(new BadgeCellContent(badge), true, this));
        }
        public void Receive(ExpressionStat expressionStat)
        {
            IsHighLighted = false;
            SetContent(new ExpressionStatCellContentViewModel(new StatCellContent<ExpressionStat>(expressionStat), UndoRedoManager, this));
        }
        public void Receive(Filter filter)
        {
            IsHighLighted = false;
            SetContent(new FilterCellContentViewModel(new StatCellContent<Filter>(filter), UndoRedoManager, this));
        }

        public void Receive(StatsTableCellViewModel cell)
        {
            // Same acceptance rule as OnDragOver(StatsTableCellViewModel); anything else is
            // ignored.
            if (cell == this || cell.ColumnSpan != ColumnSpan || cell.RowSpan != RowSpan)
                return;
            IsHighLighted = false;
            // Copies the source's current edited state, then moves the copy to this cell's
            // position so only its look and content are taken over.
            StatsTableCell model = cell.GetModel(cell.Model.CloneByProto()).CloneByProto();
            model.Column = Column;
            model.Row = Row;
            SetModelUndoableReceiveCellArgs backup = new SetModelUndoableReceiveCellArgs();
            backup.modelBuf = GetModel(Model.CloneByProto()).CloneByProto();

            // One restore-the-whole-model entry is pushed, because the background and content
            // changes below bypass their own undo. SetAlignment inside the same transaction may
            // push one more entry.
            using (new UndoTransaction(UndoRedoManager))
            {
                UndoRedoManager.Push(x => x.SetModelUndoable(backup.modelBuf), this, "StatsTableCell.SetModelUndoableReceiveCell");

                // The source's background is applied only if it has one; otherwise this cell keeps
                // its own.
                if (model.Background != null)
                {
                    Background.SetModel(model.Background);
                    Background.Model = model.Background;
                }

                // This is the StatsTableCell overload, which builds a new content view model from
                // the copied model without pushing undo.
                SetContent(model);
                IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
                SetAlignment(model.HorizontalAlignment, model.VerticalAlignment);
            }
        }
        #region IUndoRedoable Implementation
        /// <summary>
        /// Each nested class holds values captured before a change, for the undo closure to use
        /// later.
        /// </summary>
        private class AlignmentArgs
        {
            public VerticalAlignment verticalAlignBuf;
            public HorizontalAlignment horizontalAlignBuf;
        }
        /// <summary>
        /// delta is used by the increment methods, and buf holds the previous span for
        /// SetColumnSpan and SetRownSpan.
        /// </summary>
        private class IncrementTableArgs
        {
            public int delta;
            public int buf;
        }
        private class ApplyStyleArgs
        {
            public CellStyle styleBuf;
        }
        private class SetContentArgs
        {
            public ViewModelBase contentBuf;
        }
        private class SetAlignmentArgs
        {
            public VerticalAlignment verticalBuf;
            public HorizontalAlignment horizontalBuf;
        }
        private class PaddingArgs
        {
            public Thickness paddingBuf;
        }
        private class SetBorderThicknessArgs
        {
            public Thickness borderThicknessBuf;
        }
        /// <summary>
        /// Holds a detached copy of the whole cell model, used to restore it through
        /// SetModelUndoable.
        /// </summary>
        private class SetModelUndoableArgs
        {
            public StatsTableCell modelBuf;
        }
        /// <summary>
        /// Same role as SetModelUndoableArgs, used by Receive(StatsTableCellViewModel).
        /// </summary>
        private class SetModelUndoableReceiveCellArgs
        {
            public StatsTableCell modelBuf;
            
        }

        #endregion

    }
}
