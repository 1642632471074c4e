/*
 * A view model for one item placed on a stat page. It turns a StatPageItem model into editable
 * bounds, display options, border and a hidden flag, and writes them back together with the item's
 * content. Dragging runs in a fixed order: OnDragStarted opens an undo transaction, each
 * OnDragDelta picks a DeltaSize from the thumb that moved, Shift applies it and pushes its
 * inverse, and OnDragCompleted closes the transaction. Selection raises events and tells the
 * enclosing editor. Geometry helpers walk the parent chain to place and clip the item, and
 * MassClone builds a copy with cloned content.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common.Extensions;

namespace ZenreVex.PopupHudEditor
{
  public partial class StatPageItemViewModel : ViewModelBase<StatPageItem>, IHasDisplayOptionsViewModel, ISelectable<StatPageItemViewModel>, ISelectable, IParent, IDragObserverViewModel, IMassCloneable, IHasIsDisplayOptionsHidden
  {
    /// <summary>
    /// Shift and SetBounds push their inverse actions here, and a drag brackets its pushes between
    /// StartTransaction and EndTransaction.
    /// </summary>
    public readonly UndoRedoManager UndoRedoManager;
    /// <summary>
    /// A new observer is created in OnDragStarted. OnDragDelta and OnDragCompleted call it without
    /// a null check, so they need a drag to have been started first.
    /// </summary>
    public IDragObserver DragObserver;
    private Guid idInPage;
    /// <summary>
    /// A plain move in OnDragDelta is accepted only when the new X is strictly greater than
    /// MinXPosition and the new Y is strictly greater than MinYPosition.
    /// </summary>
    public double MinXPosition;
    public double MinYPosition;
    /// <summary>
    /// OnDragDelta checks this before an edge resize, and Shift clamps the width up to it after
    /// every change; minHeight plays the same role for the height.
    /// </summary>
    private double minWidth;
    private double minHeight;
    private RectViewModel bounds;
    private DisplayOptionsViewModel displayOptions;
    private bool isDisplayOptionsHidden;
    private ViewModelBase content;
    private bool isSelected;
    private bool isEdgeResizingAllowed;
    private bool isDisplayOptionsMarkerShown;
    private BorderOptionsViewModel border;
    /// <summary>
    /// Bounds as they were when the drag started, kept for derived types.
    /// </summary>
    protected Rect PreviewDragBounds;
    /// <summary>
    /// Set when a drag starts with a NaN width or height, so OnDragCompleted knows to put the NaN
    /// size back.
    /// </summary>
    protected bool IsBoundsNan;
    /// <summary>
    /// Opened in OnDragStarted and passed back to EndTransaction in OnDragCompleted, so the same
    /// object brackets the whole drag.
    /// </summary>
    private UndoTransaction previewDragTransaction;
    private ICommand copyPageItemCommand;

    public event Action<StatPageItemViewModel> Selected;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public StatPageItemViewModel(StatPageItem model, ViewModelBase content, UndoRedoManager undoRedoManager, object parent = null)
      : base(model, true, parent)
    {
      this.UndoRedoManager = undoRedoManager;
      this.Content = content;
      // The copy command puts this item into the shared buffer through DragHandler_DragStarted.
      this.CopyPageItemCommand = (ICommand) new RelayCommand(new System.Action(this.DragHandler_DragStarted));
    }

    public event Action<StatPageItemViewModel> Unselected;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void SetModel(StatPageItem model)
    {
      // Bounds are rounded to zero decimals on load, and FillStatPageItemModel rounds them again
      // on save.
      this.Bounds = new RectViewModel(model.Bounds.Rounded(0));
      // A missing DisplayOptions is replaced by a default instance, so the view always has an
      // object to edit. The marker is shown only when the model carried options that are not
      // default, and FillStatPageItemModel turns default options back into null.
      this.DisplayOptions = new DisplayOptionsViewModel(model.DisplayOptions ?? new DisplayOptions());
      this.IsDisplayOptionsMarkerShown = !(model.DisplayOptions == null || model.DisplayOptions.IsDefault());
      // The handler keeps the marker in step with later edits to the options.
      this.DisplayOptions.Changed += new System.Action(this.displayOptions_Changed);
      this.Border = new BorderOptionsViewModel(model.Border);
      this.IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override StatPageItem GetModel(StatPageItem model)
    {
      // FillStatPageItemModel writes every field except Content, which lets MassClone reuse it and
      // clone the content on its own.
      this.FillStatPageItemModel(model);
      model.Content = (ProtoObject) this.Content.GetModelBase();
      return model;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private StatPageItem FillStatPageItemModel(StatPageItem model)
    {
      model.Bounds = this.Bounds.GetModel().Rounded(0);
      model.DisplayOptions = this.DisplayOptions.GetModel();
      // Default options are stored as null, which mirrors how SetModel treats a null as a default.
      if (model.DisplayOptions.IsDefault())
        model.DisplayOptions = null;
      model.Border = this.Border.GetModel();
      model.IsDisplayOptionsHidden = this.IsDisplayOptionsHidden;
      return model;
    }

    public Guid IdInPage
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.idInPage;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.idInPage = value;
      }
    }

    public double MinWidth
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.minWidth;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.minWidth = value;
        this.RaisePropertyChanged("MinWidth");
      }
    }

    public double MinHeight
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.minHeight;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.minHeight = value;
        this.RaisePropertyChanged("MinHeight");
      }
    }

    public RectViewModel Bounds
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.bounds;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.bounds = value;
        this.RaisePropertyChanged("Bounds");
      }
    }

    public DisplayOptionsViewModel DisplayOptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.displayOptions;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.displayOptions = value;
        this.RaisePropertyChanged("DisplayOptions");
      }
    }

    public bool IsDisplayOptionsHidden
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.isDisplayOptionsHidden;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.isDisplayOptionsHidden = value;
        this.RaisePropertyChanged("IsDisplayOptionsHidden");
      }
    }

    public ViewModelBase Content
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.content;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        // The content is reparented to this item, so tree walks such as FindParent and
        // GetBoundsRelativeToRoot can pass through it.
        this.content = value;
        if (value != null)
          value.Parent = (object) this;
        this.RaisePropertyChanged("Content");
      }
    }

    public bool IsSelected
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.isSelected;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        // Selected and Unselected fire only on a real change, but PropertyChanged is raised even
        // when the same value is set again.
        bool changed = this.isSelected != value;
        this.isSelected = value;
        if (changed)
        {
          if (value)
          {
            Action<StatPageItemViewModel> action = this.Selected;
            if (action != null)
              action(this);
            // The nearest EditorViewModel ancestor receives the Content, not this wrapper.
            EditorViewModel parent = ViewModelTreeHelper.FindParent<EditorViewModel>((ViewModelBase) this);
            if (parent != null)
              parent.OnItemInWorkingAreaSelected(this.Content);
          }
          else
          {
            Action<StatPageItemViewModel> action = this.Unselected;
            if (action != null)
              action(this);
          }
        }
        this.RaisePropertyChanged("IsSelected");
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Select()
    {
      this.IsSelected = true;
    }

    public bool IsEdgeResizingAllowed
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.isEdgeResizingAllowed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.isEdgeResizingAllowed = value;
        this.RaisePropertyChanged("IsEdgeResizingAllowed");
      }
    }

    public bool IsDisplayOptionsMarkerShown
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.isDisplayOptionsMarkerShown;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.isDisplayOptionsMarkerShown = value;
        this.RaisePropertyChanged("IsDisplayOptionsMarkerShown");
      }
    }

    public BorderOptionsViewModel Border
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.border;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.border = value;
        this.RaisePropertyChanged("Border");
      }
    }

    public ICommand CopyPageItemCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.copyPageItemCommand;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.copyPageItemCommand = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void OnDragStarted(double actualWidth, double actualHeight)
    {
      this.DragObserver = (IDragObserver) new StatPageItemDragObserver(this);
      this.DragObserver.OnDragStarted();
      this.PreviewDragBounds = this.Bounds.GetModel();
      // An auto-sized item has NaN bounds, which would make every delta calculation NaN. For
      // example, a NaN width with an actualWidth of 120 becomes a width of 120 for the drag, and
      // OnDragCompleted sets it back to NaN.
      if (double.IsNaN(this.Bounds.Width) || double.IsNaN(this.Bounds.Height))
      {
        this.IsBoundsNan = true;
        this.Bounds.Width = actualWidth;
        this.Bounds.Height = actualHeight;
      }
      this.previewDragTransaction = new UndoTransaction("");
      this.UndoRedoManager.StartTransaction(this.previewDragTransaction);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void OnDragCompleted()
    {
      this.DragObserver.OnDragCompleted();
      // IsBoundsNan is reset here, so only the drag that set it reverts the size to NaN.
      if (this.IsBoundsNan)
      {
        this.Bounds.Width = double.NaN;
        this.Bounds.Height = double.NaN;
        this.IsBoundsNan = false;
      }
      this.UndoRedoManager.EndTransaction(this.previewDragTransaction);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
    {
      // X and Y in the delta move the origin, while Width and Height change the size. Edge thumbs
      // check the minimum size first. Corner thumbs skip that check and rely on the clamping in
      // Shift. For example, a left thumb on a width of 100 with MinWidth 40 and shiftX 10 gives
      // 90, which is at least 40, so the delta is (10, 0, -10, 0).
      DeltaSize deltaSize = (DeltaSize) null;
      if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Center)
      {
        if (this.Bounds.Width - shiftX >= this.MinWidth)
          deltaSize = new DeltaSize(shiftX, 0.0, -shiftX, 0.0);
      }
      else if (thumbHorizontalAlignment == HorizontalAlignment.Center && thumbVerticalAlightment == VerticalAlignment.Top)
      {
        if (this.Bounds.Height - shiftY >= this.MinHeight)
          deltaSize = new DeltaSize(0.0, shiftY, 0.0, -shiftY);
      }
      else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Center)
      {
        if (this.Bounds.Width + shiftX >= this.MinWidth)
          deltaSize = new DeltaSize(0.0, 0.0, shiftX, 0.0);
      }
      else if (thumbHorizontalAlignment == HorizontalAlignment.Center && thumbVerticalAlightment == VerticalAlignment.Bottom)
      {
        if (this.Bounds.Height + shiftY >= this.MinHeight)
          deltaSize = new DeltaSize(0.0, 0.0, 0.0, shiftY);
      }
      else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Top)
        deltaSize = new DeltaSize(shiftX, shiftY, -shiftX, -shiftY);
      else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Bottom)
        deltaSize = new DeltaSize(shiftX, 0.0, -shiftX, shiftY);
      else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Top)
        deltaSize = new DeltaSize(0.0, shiftY, shiftX, -shiftY);
      else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Bottom)
      {
        deltaSize = new DeltaSize(0.0, 0.0, shiftX, shiftY);
      }
      else
      {
        // Any alignment pair not listed above, such as Center with Center, is treated as a move.
        // If either coordinate fails its bound the whole move is dropped, so with X 5, shiftX -5
        // and MinXPosition 0 the new X is 0, which is not greater than 0, and Y does not move
        // either.
        double x = this.Bounds.X + shiftX;
        double y = this.Bounds.Y + shiftY;
        if (x > this.MinXPosition && y > this.MinYPosition)
          deltaSize = new DeltaSize(shiftX, shiftY, 0.0, 0.0);
      }
      // CanShift lets derived types veto a shift. The observer is told only about shifts that were
      // applied.
      if (deltaSize == null || !this.CanShift(deltaSize))
        return;
      this.Shift(deltaSize);
      this.DragObserver.OnDragDelta();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool CanShift(DeltaSize delta)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void Shift(DeltaSize delta)
    {
      // The current size is captured before it changes. When the undo runs, a size that is NaN by
      // then, for example after a drag restored auto-size, is set to these values for a moment so
      // the reverse arithmetic stays finite, and is then set back to NaN.
      double curWidth = this.Bounds.Width;
      double curheight = this.Bounds.Height;
      this.UndoRedoManager.Push<StatPageItemViewModel>(x =>
      {
        bool widthWasNan = false;
        bool heightWasNan = false;
        if (double.IsNaN(x.Bounds.Width))
        {
          x.Bounds.Width = curWidth;
          widthWasNan = true;
        }
        if (double.IsNaN(x.Bounds.Height))
        {
          x.Bounds.Height = curheight;
          heightWasNan = true;
        }
        // The inverse is applied through Shift, so it pushes its own inverse in turn.
        this.Shift(delta.GetMultiplied(-1.0));
        if (widthWasNan)
          x.Bounds.Width = double.NaN;
        if (heightWasNan)
          x.Bounds.Height = double.NaN;
      }, this, "");
      this.Bounds.X += delta.X;
      this.Bounds.Y += delta.Y;
      this.Bounds.Width += delta.Width;
      this.Bounds.Height += delta.Height;
      // The size is clamped to its minimum. For example, a width of 50 with a delta of -20 and
      // MinWidth 40 gives 30, which is raised to 40.
      this.Bounds.Width = Math.Max(this.Bounds.Width, this.MinWidth).RoundDeviation();
      this.Bounds.Height = Math.Max(this.Bounds.Height, this.MinHeight).RoundDeviation();
      this.Bounds.X = this.Bounds.X.RoundDeviation();
      this.Bounds.Y = this.Bounds.Y.RoundDeviation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetBounds(Rect bounds)
    {
      // The value is taken before SetModel changes the bounds, and the undo action reapplies it
      // through SetBounds, which pushes its own inverse again.
      Rect boundsBuf = this.Bounds.GetModel(bounds);
      this.UndoRedoManager.Push<StatPageItemViewModel>(x => x.SetBounds(boundsBuf), this, nameof (SetBounds));
      this.Bounds.SetModel(bounds);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<object> GetChildren()
    {
      // Content is the single child and is yielded even when it is null.
      yield return (object) this.Content;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Thickness GetGapBetweenContent()
    {
      // Popup content uses its non-working-area thickness. Any other content gets a fixed gap of 2
      // on each side, the same 2 that GetBoundsRelativeToRoot adds for each ancestor item.
      if (this.Content is PopupViewModel)
        return this.Content.Cast<PopupViewModel>().GetNonWorkingAreaThickness();
      return new Thickness(2.0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Rect GetBoundsRelativeToRoot()
    {
      // The walk starts from the parent, so this item keeps its own X and Y. Each ancestor item
      // adds its position plus the gap of 2, and each popup adds the left and top of its
      // thickness. For example, X 10 inside an item at X 100 gives 112, and a popup with a left
      // thickness of 5 above that gives 117. The walk ends at the first parent that is not an
      // IHasParent.
      Rect model = this.Bounds.GetModel();
      object parent = this.Parent;
      while (parent != null)
      {
        if (parent is StatPageItemViewModel)
        {
          RectViewModel bounds = parent.Cast<StatPageItemViewModel>().Bounds;
          model = model.Shift(bounds.X + 2.0, bounds.Y + 2.0);
        }
        if (parent is PopupViewModel)
        {
          Thickness thickness = parent.Cast<PopupViewModel>().GetNonWorkingAreaThickness();
          model = model.Shift(thickness.Left, thickness.Top);
        }
        if (parent is IHasParent)
          parent = parent.Cast<IHasParent>().Parent;
        else
          parent = (object) null;
      }
      return model;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Rect GetVisibleBoundsRelativeToRoot()
    {
      Rect rect1 = this.GetBoundsRelativeToRoot();
      Rect rect2 = this.GetVisibleBounds();
      // An empty result from GetVisibleBounds means nothing is visible. Otherwise the root
      // position is combined with the clipped size.
      if (!rect2.IsDefault<Rect>())
        return new Rect(rect1.X, rect1.Y, rect2.Width, rect2.Height);
      return new Rect();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Rect GetVisibleBounds()
    {
      // A top-level item returns its bounds unclipped. A nested item is clipped against its
      // ancestor's visible size, which is itself computed recursively, and only the right and
      // bottom edges are trimmed. For example, X 30 and width 50 inside a visible width of 60
      // gives min(50, 30) = 30.
      StatPageItemViewModel pageItemViewModel = ViewModelTreeHelper.FindParent<StatPageItemViewModel>((ViewModelBase) this);
      if (pageItemViewModel == null)
        return this.Bounds.GetModel();
      Rect visibleBounds = pageItemViewModel.GetVisibleBounds();
      double x = Math.Min(this.Bounds.Width, visibleBounds.Width - this.Bounds.X);
      double y = Math.Min(this.Bounds.Height, visibleBounds.Height - this.Bounds.Y);
      // If no width or height is left, the default Rect is returned, and HasVisibleBounds reads
      // that as hidden.
      if (y > 0.0 && x > 0.0)
        return new Rect(this.Bounds.X, this.Bounds.Y, x, y);
      return new Rect();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasVisibleBounds()
    {
      return this.GetVisibleBounds() != new Rect();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
    {
      ViewModelBase content;
      // Content that can mass-clone itself does so with a null parent, and the new item's Content
      // setter then reparents it. Filter containers are copied and given a cloned filter when
      // their FilterId resolves to a filter. Any other content is a plain copy.
      if (this.Content is IMassCloneable)
      {
        content = this.Content.Cast<IMassCloneable>().MassClone(dialogResult, (object) null, massCloneHelper);
      }
      else if (this.Content is IFilterContainer)
      {
        content = EditorFactory.GetViewModel<object>(this.Content.GetModelBase().CloneByProto<object>(), this.UndoRedoManager, (UndoRedoManager) null);
        IFilterContainer filterContainer = (IFilterContainer) content;
        Filter filter = filterContainer.FilterId.GetFilter();
        if (filter != null)
          filterContainer.FilterId = massCloneHelper.CloneFilter(filter, dialogResult).Id;
      }
      else
      {
        content = EditorFactory.GetViewModel<object>(this.Content.GetModelBase().CloneByProto<object>(), this.UndoRedoManager, (object) null);
      }
      // FillStatPageItemModel stores default options as null, so GetOrCreateDisplayOptions is
      // needed before the helper sets conditions, which happens only when both dialog flags are
      // set.
      StatPageItem statPageItem = this.FillStatPageItemModel(new StatPageItem()).CloneByProto<StatPageItem>();
      if (dialogResult.ApplyDisplayConditions && dialogResult.CloneByParameters)
        massCloneHelper.SetDisplayOptions(statPageItem.GetOrCreateDisplayOptions(), dialogResult);
      return (ViewModelBase) new StatPageItemViewModel(statPageItem, content, this.UndoRedoManager, parent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DragHandler_DragStarted()
    {
      // This runs for CopyPageItemCommand and stores a one-element list holding this item.
      ZenreVex.Common.Buffer.SetData<List<StatPageItemViewModel>>(new List<StatPageItemViewModel>()
      {
        this
      });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void displayOptions_Changed()
    {
      // The marker is recomputed from the whole options model on every change, using the same
      // default test as SetModel.
      this.IsDisplayOptionsMarkerShown = !this.DisplayOptions.GetModel().IsDefault();
    }
  }
}
