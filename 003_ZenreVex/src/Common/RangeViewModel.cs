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

        public RangeViewModel(Range model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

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
        /// True when the bounds being edited are those of range.
        /// </summary>
        public bool Equals(Range range)
        {
            return range != null && Left.Equals(range.Left) && Right.Equals(range.Right);
        }
    }
}
