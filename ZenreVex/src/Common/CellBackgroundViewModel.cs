/*
 * Mirrors a CellBackground's colour string in a bindable Background property. SetModel copies it
 * in and raises a change; GetModel writes it back into the given model.
 */
using Common;

namespace ZenreVex.Common
{
    public class CellBackgroundViewModel : ViewModelBase<CellBackground>
    {
        private string _background;

        public CellBackgroundViewModel(CellBackground model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(CellBackground model)
        {
            Background = model.Background;
        }

        /// <summary>
        /// Returns the same instance it was given, updated in place.
        /// </summary>
        public override CellBackground GetModel(CellBackground model)
        {
            model.Background = Background;
            return model;
        }

        /// <summary>
        /// A colour string such as "Transparent" or "#50FFFFFF".
        /// </summary>
        public string Background
        {
            get { return _background; }
            // Notifies on every set, including a set to the same colour.
            set
            {
                _background = value;
                RaisePropertyChanged(nameof(Background));
            }
        }
    }
}
