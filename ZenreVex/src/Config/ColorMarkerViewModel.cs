/*
 * Edits one ColorMarker in a bindable form. SetModel copies the marker's color, description and
 * IsReg flag into properties that raise change notifications, and the UI edits them. GetModel then
 * writes them back into a given marker. The color is held as a ColorPickerViewModel rather than as
 * a raw value.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class ColorMarkerViewModel : ViewModelBase<ColorMarker>
    {
        private ColorPickerViewModel _color;
        private string _description;
        private bool _isReg;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColorMarkerViewModel(ColorMarker model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ColorMarker model)
        {
            // A new picker is built from the model's color on each SetModel call, replacing any
            // earlier one. GetModel later reads its SelectedColor.
            Color = new ColorPickerViewModel(model.Color);
            Description = model.Description;
            IsReg = model.IsReg;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ColorMarker GetModel(ColorMarker model)
        {
            // Writes into the passed-in marker and returns that same instance, so no new
            // ColorMarker is created.
            model.Color = Color.SelectedColor;
            model.Description = Description;
            model.IsReg = IsReg;

            return model;
        }

        public ColorPickerViewModel Color
        {
            get { return _color; }
            set
            {
                _color = value;
                RaisePropertyChanged(()=>Color);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(()=>Description);
            }
        }

        public bool IsReg
        {
            get { return _isReg; }
            set
            {
                _isReg = value;
                RaisePropertyChanged(()=>IsReg);
            }
        }
    }
}
