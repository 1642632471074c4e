/*
 * View model for a postflop diagram placed in a stats table cell. SetModel copies the display
 * options and filter id from the model into properties, and GetModel writes the same values back;
 * the layout properties marked CompareIgnore are not part of the model. A resize drag runs in
 * order: OnDragStarted seeds ResizingContainerBounds, OnDragDelta clamps it to the parent cell's
 * limits and turns it into ContainerMargin, and OnDragCompleted resets the margin and highlight.
 * The filter can be set directly, by dropping a Filter, or by dropping a cell that holds filters,
 * and each change pushes an undo step onto the shared UndoRedoManager.
 */
using System;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public class PostflopDiagramCellContentViewModel : ViewModelBase<PostflopDiagramCellContent>, IDragObserverViewModel, IResizableCellContent, IFilterContainer, IDropReceiver<Filter>, IDropReceiver<StatsTableCellViewModel>
	{
		#region Fields

		/// <summary>
		/// Shared with SetParentCell, SetFilter and OnDragCompleted; each push stores a lambda that
		/// reapplies the value from before the change.
		/// </summary>
		private readonly UndoRedoManager _undoRedoManager;

		private StatsTableCellViewModel _parentCell;
		private readonly IDragObserver _dragObserver;

		private int _filterId;
		private Thickness _containerMargin;
		private RectViewModel _resizingBounds;
		private RectViewModel _highlightingRectBounds;

		private bool _isVertical;
		private bool _showPercents;
		private bool _showHandsCount;
		private bool _showWeakHandsPercent;
		private bool _indicatorsHasEqualSizes;
		private bool _divideValuesByWtsd;
		
		private string _filterName;

		#endregion

		public PostflopDiagramCellContentViewModel(PostflopDiagramCellContent model, StatsTableCellViewModel parentCell, UndoRedoManager undoRedoManager, bool setModel = true)
			: base(model, setModel, parentCell)
		{
			_parentCell = parentCell;
			_undoRedoManager = undoRedoManager;
			// Each instance gets its own observer, which is called at drag start, on every delta,
			// and on completion.
			_dragObserver = new PostflopDiagramCellDragObserver(this);
		}

		public StatsTableCellViewModel ParentCell
		{
			get { return _parentCell; }
			set { _parentCell = value; }
		}

		/// <summary>
		/// FilterId is assigned first, and its setter also looks up and fills FilterName.
		/// </summary>
		public override void SetModel(PostflopDiagramCellContent model)
		{
			FilterId = model.FilterId;

			IsVertical = model.IsVertical;
			ShowPercents = model.ShowPercents;
			ShowHandsCount = model.ShowHandsCount;
			ShowWeakHandsPercent = model.ShowWeakHandsPercent;
			IndicatorsHasEqualSizes = model.IndicatorsHasEqualSizes;
			DivideValuesByWtsd = model.DivideValuesByWtsd;
		}

		/// <summary>
		/// Fills and returns the instance passed in rather than a new one.
		/// </summary>
		public override PostflopDiagramCellContent GetModel(PostflopDiagramCellContent model)
		{
			model.FilterId = FilterId;

			model.IsVertical = IsVertical;
			model.ShowPercents = ShowPercents;
			model.ShowHandsCount = ShowHandsCount;
			model.ShowWeakHandsPercent = ShowWeakHandsPercent;
			model.IndicatorsHasEqualSizes = IndicatorsHasEqualSizes;
			model.DivideValuesByWtsd = DivideValuesByWtsd;

			return model;
		}
		
		public int FilterId
		{
			get { return _filterId; }
			set
			{
				// The entity is looked up before the id is stored; if the lookup gives null,
				// FilterName becomes null while the id is still kept.
				Filter filter = value.GetEntity<Filter>();
				_filterId = value;
				FilterName = filter?.Name;
				RaisePropertyChanged("FilterId");
			}
		}

		[CompareIgnore]
		public Thickness ContainerMargin
		{
			get { return _containerMargin; }
			set
			{
				_containerMargin = value;
				RaisePropertyChanged("ContainerMargin");
			}
		}

		/// <summary>
		/// Used in resizing controls for tracking control's bouns from converters
		/// </summary>
		[CompareIgnore]
		public RectViewModel ResizingContainerBounds
		{
			get { return _resizingBounds; }
			set
			{
				_resizingBounds = value;
				RaisePropertyChanged("ResizingContainerBounds");
			}
		}

		/// <summary>
		/// Used in resizing control
		/// </summary>
		[CompareIgnore]
		public RectViewModel HighlightingRectBounds
		{
			get { return _highlightingRectBounds; }
			set
			{
				_highlightingRectBounds = value;
				RaisePropertyChanged("HighlightingRectBounds");
			}
		}

		public void SetParentCell(StatsTableCellViewModel cell)
		{
			// The old parent is copied into a local before the assignment, so the undo lambda
			// restores the previous cell and not the new one.
			StatsTableCellViewModel parentCellBuf = ParentCell;
			_undoRedoManager.Push(x => x.SetParentCell(parentCellBuf), this, "");
			ParentCell = cell;
		}
		
		public bool IsVertical
		{
			get { return _isVertical; }
			set
			{
				_isVertical = value;
				RaisePropertyChanged("IsVertical");
			}
		}
		
		public bool ShowPercents
		{
			get { return _showPercents; }
			set
			{
				_showPercents = value;
				// ShowPercents and ShowHandsCount exclude each other. For example, with
				// ShowHandsCount true, setting ShowPercents true sets ShowHandsCount to false, and
				// that false value does not reach back into ShowPercents, so the recursion stops
				// after one step.
				if (value)
					ShowHandsCount = false;
				RaisePropertyChanged("ShowPercents");
			}
		}
		
		public bool ShowHandsCount
		{
			get { return _showHandsCount; }
			set
			{
				_showHandsCount = value;
				if (value)
					ShowPercents = false;
				RaisePropertyChanged("ShowHandsCount");
			}
		}
		
		public bool ShowWeakHandsPercent
		{
			get { return _showWeakHandsPercent; }
			set
			{
				_showWeakHandsPercent = value;
				RaisePropertyChanged("ShowWeakHandsPercent");
			}
		}
		
		public bool IndicatorsHasEqualSizes
		{
			get { return _indicatorsHasEqualSizes; }
			set
			{
				_indicatorsHasEqualSizes = value;
				RaisePropertyChanged("IndicatorsHasEqualSizes");
			}
		}
		
		public bool DivideValuesByWtsd
		{
			get { return _divideValuesByWtsd; }
			set
			{
				_divideValuesByWtsd = value;
				RaisePropertyChanged("DivideValuesByWtsd");
			}
		}

		#region Filters

		public string FilterName
		{
			get { return _filterName; }
			set
			{
				_filterName = value;
				RaisePropertyChanged("FilterName");
			}
		}

		public void OnDragStarted(double actualWidth, double actualHeight)
		{
			// Resets the margin and sets the bounds to the content's current size at the origin;
			// OnDragDelta reads ResizingContainerBounds, so this must run first.
			_dragObserver.OnDragStarted();
			ContainerMargin = new Thickness();
			ResizingContainerBounds = new RectViewModel(new Rect(0, 0, actualWidth, actualHeight));
		}

		public void OnDragCompleted()
		{
			// The observer's completion runs inside one undo transaction, so any steps it pushes
			// are grouped under a single undo entry.
			using (new UndoTransaction(_undoRedoManager, "PostlopDiagram.OnDragCompleted"))
			{
				_dragObserver.OnDragCompleted();
				ContainerMargin = new Thickness();
				HighlightingRectBounds = new RectViewModel(new Rect());
			}
		}

		public void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
		{
			// A drag from a thumb that is stretched along either axis is ignored.
			if (thumbHorizontalAlignment == HorizontalAlignment.Stretch || thumbVerticalAlightment == VerticalAlignment.Stretch)
				return;
			
			DeltaSize shift = ResizingHelper.GetShiftDeltaSize(shiftX, shiftY, thumbHorizontalAlignment, thumbVerticalAlightment);

			Rect minResizingBounds = ParentCell.GetMinResizingContainerBounds();
			Rect maxResizingBounds = ParentCell.GetMaxResizingContainerBounds();

			// The shift is added to the current bounds, and width and height are floored at 0.
			Rect newValues = new Rect(
				ResizingContainerBounds.X + shift.X,
				ResizingContainerBounds.Y + shift.Y,
				Math.Max(0, ResizingContainerBounds.Width + shift.Width),
				Math.Max(0, ResizingContainerBounds.Height + shift.Height));

			// Each component is raised to the parent cell's minimum and then cut to its maximum,
			// so if the minimum is larger than the maximum, the maximum wins. For example, a width
			// of 120 with a minimum of 20 and a maximum of 100 becomes 100.
			ResizingContainerBounds = new RectViewModel(
				new Rect(
					Math.Min(maxResizingBounds.X, Math.Max(minResizingBounds.X, newValues.X)),
					Math.Min(maxResizingBounds.Y, Math.Max(minResizingBounds.Y, newValues.Y)),
					Math.Min(maxResizingBounds.Width, Math.Max(minResizingBounds.Width, newValues.Width)),
					Math.Min(maxResizingBounds.Height, Math.Max(minResizingBounds.Height, newValues.Height))));

			// The right and bottom margins are whatever remains of the parent cell. For example,
			// with a parent width of 200, X of 10 and Width of 100, the right margin is 200 − 10 −
			// 100 = 90.
			ContainerMargin = new Thickness(
				ResizingContainerBounds.X,
				ResizingContainerBounds.Y,
				-ResizingContainerBounds.X - ResizingContainerBounds.Width + ParentCell.ActualWidth,
				-ResizingContainerBounds.Y - ResizingContainerBounds.Height + ParentCell.ActualHeight);

			// The observer is notified only after the bounds and margin already hold the new
			// values.
			_dragObserver.OnDragDelta();
		}

		public void SetFilter(Filter filter)
		{
			// Only the id is captured, so the undo lambda looks up the Filter entity at undo time.
			int filterIdBuf = FilterId;
			_undoRedoManager.Push(x => x.SetFilter(filterIdBuf.GetEntity<Filter>()), this, "PostflopDiagram.SetFilter");
			// A null filter stores id 0.
			FilterId = filter?.Id ?? 0;			
			FilterName = filter?.Name;
		}

		public bool OnDragOver(Filter obj)
		{
			// Clears every cell highlight in the parent table and accepts any Filter.
			ParentCell.ParentTable.UnhighlightAllCells();
			return true;
		}

		public void Receive(Filter filter)
		{
			SetFilter(filter);
		}

		public bool OnDragOver(StatsTableCellViewModel cell)
		{
			ParentCell.ParentTable.UnhighlightAllCells();
			// Only a cell whose content implements IMultiEntityContainer<Filter> is accepted.
			return cell.Content is IMultiEntityContainer<Filter>;
		}

		public void Receive(StatsTableCellViewModel cell)
		{
			// Goes through SetFilter, so a drop from another cell can be undone like a direct
			// filter change.
			SetFilter(cell.GetFilterId().GetEntity<Filter>());
		}

		#endregion
	}
}
