/*
 * Holds a text cell's content as bindable properties for the popup HUD editor: SetModel copies a
 * TextCellContent in, and GetModel writes the current state back out. While SetModel runs,
 * _isInitialization stops Text from pushing undo entries, so loading a model adds no undo history.
 * After that, each real Text change pushes an operation that restores the old text to the shared
 * UndoRedoManager. Color ranges and the color filter are built lazily from the base Model on first
 * read. Turning popup assignment on lazily creates a dialog view model seeded with the model's
 * popup id.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class TextCellContentViewModel : ViewModelBase<TextCellContent>, IHasTemplatableFontOptionsViewModel, IHasAlignment
    {
        private readonly UndoRedoManager _undoRedoManager;
        private bool _isInitialization;
        private string _text;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> _fontOptions;
        private ListViewModel<ColorRange, ColorRangeViewModel> _colorRanges;
        private SelectableMultiEntityViewModel<Filter> _filterToGetColors;

        private System.Windows.VerticalAlignment _verticalAlignment;
        private System.Windows.HorizontalAlignment _horizontalAlignment;
        private bool _isPopupAssigned;
        private AssignedPopupDialogViewModel _assignedPopupDialog;
        private string _editableCharBuf;

        /// <summary>
        /// SetModel runs here only when setModel is true and model is non-null. Otherwise the
        /// properties stay at their defaults until a caller invokes SetModel.
        /// </summary>
        public TextCellContentViewModel(TextCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true)
            : base(model, false, parent)
        {
            _undoRedoManager = undoRedoManager;
            if (setModel && model != null)
                SetModel(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(TextCellContent model)
        {
            // The flag is raised before Text is assigned so that loading the model does not appear
            // as an undoable edit.
            _isInitialization = true;
            Text = model?.Text;

            try
            {
                // Null options and options that fail IsValid() both fall back to a fresh
                // Templatable wrapping FontOptions.Default.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                    model?.TemplatableFontOptions?.IsValid() == true
                        ? model.TemplatableFontOptions
                        : new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                    x => new FontOptionsViewModel(x),
                    _undoRedoManager
                );
            }
            catch (System.InvalidOperationException)
            {
                // If wrapping the model's options throws InvalidOperationException, defaults are
                // used instead, so FontOptions is still non-null after loading.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                    new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                    x => new FontOptionsViewModel(x), 
                    _undoRedoManager);
            }
            
            // With a null model these values are not reset and keep whatever they held before.
            if (model != null)
            {
                HorizontalAlignment = model.HorizontalAlignment;
                VerticalAlignment = model.VerticalAlignment;
                IsPopupAssigned = model.IsPopupAssigned;
            }
            
            _isInitialization = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TextCellContent GetModel(TextCellContent model = null)
        {
            // A model passed in is filled in place; with none, a new one is created.
            if (model == null)
                model = new TextCellContent();

            model.Text = Text;

            model.ColorRanges = ColorRanges?.GetModel();
            // An empty list is stored as null, so no color ranges and an empty list give the same
            // result.
            if (model.ColorRanges?.Count == 0)
                model.ColorRanges = null;
            
            // No selected filter, or a filter model that is null, is stored as id 0.
            model.ColorRangesDependancyId = FilterToGetColors?.GetModel()?.Id ?? 0;

            model.VerticalAlignment = VerticalAlignment;
            model.HorizontalAlignment = HorizontalAlignment;
            // The assignment only holds with a non-zero popup id. For example, IsPopupAssigned
            // true with a dialog id of 0 stores false, and AssignedPopupId is left as the target
            // model already had it.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if (model.IsPopupAssigned)
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            
            // FontOptions is only assigned in SetModel, so SetModel must have run before GetModel.
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();

            return model;
        }

        #region Properties

        public string Text
        {
            get => _text;
            set
            {
                // An undo entry is pushed only outside initialization, when a manager exists, and
                // when the value really changes. textBuf captures the old text so undo can restore
                // it through this setter.
                if (!_isInitialization && _undoRedoManager != null && _text != value)
                {
                    string textBuf = _text;
                    _undoRedoManager.Push(new UndoRedoOperation<TextCellContentViewModel>((x) => { x.Text = textBuf; }, this));
                }
                
                _text = value;

                RaisePropertyChanged();
            }
        }
        
        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get => _fontOptions;
            set
            {
                _fontOptions = value;
                RaisePropertyChanged();
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
        {
            // The list is created from Model.ColorRanges on first access, or from an empty list
            // when the model has none.
            get => _colorRanges ??
                  (_colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new List<ColorRange>()));
            set
            {
                _colorRanges = value;
                RaisePropertyChanged();
            }
        }

        public SelectableMultiEntityViewModel<Filter> FilterToGetColors
        {
            // The filter is built from the model's stored dependency id on first access.
            get => _filterToGetColors ??
                   (_filterToGetColors = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.GetEntity<Filter>(), true));
            set
            {
                _filterToGetColors = value;
                RaisePropertyChanged();
            }
        }
        
        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set
            {
                _verticalAlignment = value;
                RaisePropertyChanged();
            }
        }
        
        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set
            {
                _horizontalAlignment = value;
                RaisePropertyChanged();
            }
        }

        public bool IsPopupAssigned
        {
            get => _isPopupAssigned;
            set
            {
                _isPopupAssigned = value;

                // The dialog is created only once, using the model's AssignedPopupId. Turning the
                // flag off keeps the dialog, so turning it back on reuses the earlier selection.
                if (value && AssignedPopupDialog == null)
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);

                RaisePropertyChanged();
            }
        }
        
        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get => _assignedPopupDialog;
            set { _assignedPopupDialog = value; RaisePropertyChanged();}
        }
        
        /// <summary>
        /// This property raises no property-change notification.
        /// </summary>
        public string EditableCharBuf
        {
            get { return _editableCharBuf; }
            set { _editableCharBuf = value; }
        }

        private bool _isInEditMode;
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                // Assigning the same value returns early and raises no notification.
                if (value == _isInEditMode)
                    return;

                _isInEditMode = value;
                RaisePropertyChanged();
            }
        }
	
        #endregion

        public override string ToString()
        {
            // A null Text is shown as the literal string "null".
            return Text ?? "null";
        }
    }
}
