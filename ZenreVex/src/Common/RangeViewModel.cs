using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits the bounds of a Range. Right may be positive infinity (no upper bound) unless
    /// IsRightInfinityPossible is turned off, as it is for percentages and counts.
    /// </summary>
    public class RangeViewModel : ViewModelBase<Range>
    {
        private double _left;

        private double _right;

        private bool _isRightInfinityPossible = true;

        private readonly IRangeChangedObserver _observer;

        public RangeViewModel(Range model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// The observer is told of every later edit of a bound; loading the model tells it
        /// nothing.
        /// </summary>
        public RangeViewModel(Range model, IRangeChangedObserver observer) : this(model, null, observer)
        {
        }

        public RangeViewModel(Range model, Range defaultRange, IRangeChangedObserver observer = null) : base(model)
        {
            DefaultValue = defaultRange;
            _observer = observer;
        }

        /// <summary>
        /// The bounds the range has when nothing is chosen; null when none was given.
        /// </summary>
        public Range DefaultValue { get; }

        public override void SetModel(Range model)
        {
            Left = model.Left;
            Right = model.Right;
        }

        public override Range GetModel(Range model)
        {
            model.Left = Left;
            model.Right = Right;
            return model;
        }

        public double Left
        {
            get { return _left; }
            set
            {
                _left = value;
                RaisePropertyChanged(nameof(Left));
                _observer?.OnRangeChanged(GetModel());
            }
        }

        /// <summary>
        /// Setting infinity is ignored while IsRightInfinityPossible is false; the bound keeps its
        /// value.
        /// </summary>
        public double Right
        {
            get { return _right; }
            set
            {
                if (double.IsPositiveInfinity(value) && !IsRightInfinityPossible) return;

                _right = value;
                RaisePropertyChanged(nameof(Right));
                _observer?.OnRangeChanged(GetModel());
            }
        }

        public bool IsRightInfinityPossible
        {
            get { return _isRightInfinityPossible; }
            set
            {
                _isRightInfinityPossible = value;
                RaisePropertyChanged(nameof(IsRightInfinityPossible));
            }
        }

        /// <summary>
        /// Turns IsRightInfinityPossible off and returns this range.
        /// </summary>
        public RangeViewModel DisableRightInfinity()
        {
            IsRightInfinityPossible = false;
            return this;
        }

        /// <summary>
        /// True when the bounds being edited are those of range.
        /// </summary>
        public bool Equals(Range range)
        {
            return range != null && Left.Equals(range.Left) && Right.Equals(range.Right);
        }
    }
}
