/*
 * A view model for a FilterStatRange. SetModel copies the model's range, minimum opportunity count
 * and filter id into properties that raise change notifications, turning the id into a selectable
 * filter entity. GetModel writes those properties back into the model it is given and returns that
 * same instance.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using System;

namespace ZenreVex.FilterEditor
{
	public class FilterStatRangeViewModel : global::Common.ViewModelBase<FilterStatRange>
	{
		#region Constructors

		public FilterStatRangeViewModel(FilterStatRange model, Boolean setModel = true, Object parent = null) :
			base(model, setModel, parent)
		{

		}

		#endregion

		#region Override

		public override void SetModel(FilterStatRange model)
		{
			// The range is paired with the range of a newly constructed FilterStatRange, and right
			// infinity is disallowed.
			Range = new RangeViewModel(model.Range, new FilterStatRange().Range) { IsRightInfinityPossible = false };
			MinOpportuniesCount = model.MinOpportuniesCount;
			// The stored id is resolved to its Filter entity through GetEntity.
			Filter = new SelectableMultiEntityViewModel<Filter>(model.FilterId.GetEntity<Filter>());
		}

		public override FilterStatRange GetModel(FilterStatRange model)
		{
			model.Range = this.Range.GetModel();
			model.MinOpportuniesCount = this.MinOpportuniesCount;
			// If no filter is selected, the id 0 is stored.
			model.FilterId = this.Filter.GetModel() != null ? this.Filter.GetModel().Id : 0;

			return model;
		}

		#endregion

		#region Properties

		public RangeViewModel Range
		{
			get { return _Range; }
			set
			{
				_Range = value;
				RaisePropertyChanged("Range");
			}
		}
		private RangeViewModel _Range;

		public Int32 MinOpportuniesCount
		{
			get { return _MinOpportuniesCount; }
			set
			{
				_MinOpportuniesCount = value;
				RaisePropertyChanged("MinOpportuniesCount");
			}
		}
		private Int32 _MinOpportuniesCount;

		public SelectableMultiEntityViewModel<Filter> Filter
		{
			get { return _Filter; }
			set
			{
				_Filter = value;
				RaisePropertyChanged("Filter");
			}
		}
		private SelectableMultiEntityViewModel<Filter> _Filter;

		#endregion
	}
}
