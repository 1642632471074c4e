/*
 * Keeps its own copy of the chosen-cells array and never changes it in place. Toggle, clear and
 * select-all each build a new array and assign it through Range. That setter raises change notices
 * for both Range and RangeString, so views bound to the range text also refresh. GetModel copies
 * the current choice back into the caller's array.
 */
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Picks Hold'em starting hands on the 13x13 grid: Range[n] tells whether preflop cell n (0 to
    /// 168, row by row, row and column 0 the ace) is chosen.
    /// </summary>
    public class PreflopRangeDialogViewModel : ViewModelBase<bool[]>
    {
        private bool[] range;

        private bool isDialogOpened;

        public PreflopRangeDialogViewModel(bool[] model, object parent) : base(model, true, parent)
        {
            ToggleCellCommand = new RelayCommand<int>(ToggleCell);
        }

        public override void SetModel(bool[] model)
        {
            // Copying keeps edits away from the caller's array until GetModel writes them back.
            Range = model.ToArray();
        }

        public override bool[] GetModel(bool[] model)
        {
            // The target array must be at least as long as Range; its contents are overwritten
            // from index 0.
            Range.CopyTo(model, 0);
            return model;
        }

        public bool[] Range
        {
            get => range;
            private set
            {
                range = value;
                RaisePropertyChanged(nameof(Range));
                RaisePropertyChanged(nameof(RangeString));
            }
        }

        /// <summary>
        /// The chosen hands as "AA, AKs, AKo".
        /// </summary>
        public string RangeString => new PreflopRangeHoldem(Range).ToRangeString();

        public bool IsDialogOpened
        {
            get => isDialogOpened;
            set
            {
                isDialogOpened = value;
                RaisePropertyChanged(nameof(IsDialogOpened));
            }
        }

        public RelayCommand<int> ToggleCellCommand { get; }

        /// <summary>
        /// Clear and select-all keep the current length, so the cell count does not change.
        /// </summary>
        public ICommand ClearCommand => new RelayCommand(() => Range = new bool[Range.Length]);

        public ICommand SelectAllCommand => new RelayCommand(() => Range = Enumerable.Repeat(true, Range.Length).ToArray());

        private void ToggleCell(int cellNmb)
        {
            // Toggling a copy and reassigning it makes the setter raise notifications; flipping
            // the element in place would not. cellNmb must be a valid index.
            var newRange = Range.ToArray();
            newRange[cellNmb] = !newRange[cellNmb];
            Range = newRange;
        }
    }
}
