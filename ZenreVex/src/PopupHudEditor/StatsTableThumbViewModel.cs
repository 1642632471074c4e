/*
 * Holds a thumb's index and raises a change notification on every set, so bindings refresh.
 */
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class StatsTableThumbViewModel : ObservableObject
    {
        private int _index;
        public int Index
        {
            get => _index;
            set
            {
                _index = value;
                RaisePropertyChanged(nameof(Index));
            }
        }
    }
}
