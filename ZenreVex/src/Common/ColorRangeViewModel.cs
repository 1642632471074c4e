/*
 * Wraps a ColorRange for editing: the colour lives in one long-lived ColorPickerViewModel, and the
 * range lives in a RangeViewModel that is rebuilt for each model. SetModel pushes the model's
 * values into these two objects. GetModel copies the picker's selected colour and the range back
 * into a given model instance.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class ColorRangeViewModel : ViewModelBase<ColorRange>
    {
        #region Fields

        private RangeViewModel _range;

        private ColorPickerViewModel _colorPicker;

        private string _color;

        #endregion

        /// <summary>
        /// The picker is made once, before SetModel, so whoever listens to it keeps listening when
        /// the model is set again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColorRangeViewModel(ColorRange model, bool setModel = true, object parent = null) : base(model, false, parent)
        {
            ColorPicker = new ColorPickerViewModel(model?.Color);
            // A null model still gets a picker, built with a null colour, but skips SetModel,
            // which would dereference the model.
            if (setModel && model != null)
                SetModel(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ColorRange model)
        {
            ColorPicker.SelectedColor = model.Color;
            // A new RangeViewModel replaces the old one on each call, so views bound to the
            // previous instance follow along only through the Range change notification.
            Range = new RangeViewModel(model.Range);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ColorRange GetModel(ColorRange model)
        {
            // Writes into the caller's instance and returns that same object rather than a new
            // one.
            model.Color = ColorPicker.SelectedColor;
            model.Range = Range.GetModel();

            return model;
        }

        #region Properties

        public RangeViewModel Range
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _range; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _range = value;
                RaisePropertyChanged(nameof(Range));
            }
        }

        public ColorPickerViewModel ColorPicker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _colorPicker; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _colorPicker = value;
                RaisePropertyChanged(nameof(ColorPicker));
            }
        }

        public string Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _color; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        #endregion
    }
}
