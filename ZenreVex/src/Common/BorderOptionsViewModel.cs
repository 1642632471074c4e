/*
 * Mirrors a BorderOptions in bindable properties. SetModel copies the model's edge width, brush
 * and border type in, and each assignment raises a property change. GetModel writes the three
 * values back into the model it is given.
 */
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a BorderOptions: the edge width, the brush and which edges are drawn.
    /// </summary>
    public class BorderOptionsViewModel : ViewModelBase<BorderOptions>
    {
        private double _edgeValue;

        private string _brush;

        private BorderTypes _borderType;

        public BorderOptionsViewModel(BorderOptions model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(BorderOptions model)
        {
            EdgeValue = model.EdgeValue;
            Brush = model.Brush;
            BorderType = model.BorderType;
        }

        /// <summary>
        /// Writes into the instance passed and returns that same instance, so the caller's model is
        /// updated in place.
        /// </summary>
        public override BorderOptions GetModel(BorderOptions model)
        {
            model.EdgeValue = EdgeValue;
            model.Brush = Brush;
            model.BorderType = BorderType;
            return model;
        }

        public double EdgeValue
        {
            get { return _edgeValue; }
            // Raises the change notice on every set, even when the value is unchanged.
            set
            {
                _edgeValue = value;
                RaisePropertyChanged(nameof(EdgeValue));
            }
        }

        public string Brush
        {
            get { return _brush; }
            set
            {
                _brush = value;
                RaisePropertyChanged(nameof(Brush));
            }
        }

        /// <summary>
        /// Outer and Edges share the value 0, so a binding shows either one as the same choice.
        /// </summary>
        public BorderTypes BorderType
        {
            get { return _borderType; }
            set
            {
                _borderType = value;
                RaisePropertyChanged(nameof(BorderType));
            }
        }
    }
}
