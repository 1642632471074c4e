/*
 * Mirrors one PreferedSeatOption's table size and seat as two notifying properties. SetModel
 * copies them in; GetModel writes both back into the object passed and returns it.
 */
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the seat the hero prefers at tables of one size.
    /// </summary>
    public class PreferedSeatOptionViewModel : ViewModelBase<PreferedSeatOption>
    {
        private int _tableSize;

        private int _preferedSeat;

        public PreferedSeatOptionViewModel(PreferedSeatOption model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(PreferedSeatOption model)
        {
            TableSize = model.TableSize;
            PreferedSeat = model.PreferedSeat;
        }

        public override PreferedSeatOption GetModel(PreferedSeatOption model)
        {
            // Both values are written back unchecked; nothing here ties the seat to the table
            // size, so a seat beyond it stays as entered.
            model.TableSize = TableSize;
            model.PreferedSeat = PreferedSeat;
            return model;
        }

        public int TableSize
        {
            get { return _tableSize; }
            set
            {
                _tableSize = value;
                RaisePropertyChanged(nameof(TableSize));
            }
        }

        public int PreferedSeat
        {
            get { return _preferedSeat; }
            set
            {
                _preferedSeat = value;
                RaisePropertyChanged(nameof(PreferedSeat));
            }
        }
    }
}
