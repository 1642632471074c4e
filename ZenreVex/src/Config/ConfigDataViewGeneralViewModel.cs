/*
 * Exposes the general data-view settings of a ConfigDataViewGeneral as bindable properties and
 * writes them back to a model. SetModel copies each model field into a property, wrapping the
 * brush in a fresh ColorPickerViewModel. GetModel copies the properties into the given model,
 * taking the brush from the picker's SelectedColor. Every property setter stores the value and
 * then raises PropertyChanged with the property's name, even when the value is unchanged, so bound
 * controls refresh on each assignment.
 */
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigDataViewGeneralViewModel : ConfigViewModelBase<ConfigDataViewGeneral>
    {
        private double _maxValueToDisplayOneDecimal;
        private bool _displayDecimalOnlyForNonStandartStats;
        private bool _display99InsteadOf100;
        private double _oppsFontSize;
        private ColorPickerViewModel _oppsForegroundBrush;
        private int _maxOppsToShowOpps;
        private double _statOpacityInCaseOfSmallSample;
        private int _maxOppsToEnableStatOpacity;
        private bool _isOpportunitiesInScopes;

        /// <summary>
        /// Hands the model, the setModel flag and the parent straight to ConfigViewModelBase; the
        /// class adds no construction logic of its own.
        /// </summary>
        public ConfigDataViewGeneralViewModel(ConfigDataViewGeneral model, bool setModel = true, object parent = null) :
            base(model, setModel, parent) { }

        /// <summary>
        /// Assigning through the properties rather than the fields means each copied value raises
        /// its own change notification.
        /// </summary>
        public override void SetModel(ConfigDataViewGeneral model)
        {
            MaxValueToDisplayOneDecimal = model.MaxValueToDisplayOneDecimal;
            Display99InsteadOf100 = model.Display99InsteadOf100;
            OppsFontSize = model.OppsFontSize;
            // A new picker is built on every call, so any picker a view held before is replaced,
            // and the OppsForegroundBrush notification tells bindings to switch to the new one.
            OppsForegroundBrush = new ColorPickerViewModel(model.OppsForegroundBrush);
            MaxOppsToShowOpps = model.MaxOppsToShowOpps;
            StatOpacityInCaseOfSmallSample = model.StatOpacityInCaseOfSmallSample;
            IsOpportunitiesInScopes = model.IsOpportunitiesInScopes;
            MaxOppsToEnableStatOpacity = model.MaxOppsToEnableStatOpacity;
        }

        /// <summary>
        /// Fills and returns the same model instance it receives rather than creating one, so
        /// callers pass in the object they want updated.
        /// </summary>
        public override ConfigDataViewGeneral GetModel(ConfigDataViewGeneral model)
        {
            model.MaxValueToDisplayOneDecimal = MaxValueToDisplayOneDecimal;
            model.Display99InsteadOf100 = Display99InsteadOf100;
            model.OppsFontSize = OppsFontSize;
            // Reads the colour from the picker, so OppsForegroundBrush must already be set,
            // normally by SetModel; if it is null this line throws NullReferenceException.
            model.OppsForegroundBrush = OppsForegroundBrush.SelectedColor;
            model.MaxOppsToShowOpps = MaxOppsToShowOpps;
            model.StatOpacityInCaseOfSmallSample = StatOpacityInCaseOfSmallSample;
            model.MaxOppsToEnableStatOpacity = MaxOppsToEnableStatOpacity;
            model.IsOpportunitiesInScopes = IsOpportunitiesInScopes;

            return model;
        }

        public double MaxValueToDisplayOneDecimal
        {
            get => _maxValueToDisplayOneDecimal;
            set
            {
                _maxValueToDisplayOneDecimal = value;
                RaisePropertyChanged(nameof(MaxValueToDisplayOneDecimal));
            }
        }

        public bool DisplayDecimalOnlyForNonStandartStats
        {
            get => _displayDecimalOnlyForNonStandartStats;
            set
            {
                _displayDecimalOnlyForNonStandartStats = value;
                RaisePropertyChanged(nameof(DisplayDecimalOnlyForNonStandartStats));
            }
        }

        public bool Display99InsteadOf100
        {
            get => _display99InsteadOf100;
            set
            {
                _display99InsteadOf100 = value;
                RaisePropertyChanged(nameof(Display99InsteadOf100));
            }
        }

        public double OppsFontSize
        {
            get => _oppsFontSize;
            set
            {
                _oppsFontSize = value;
                RaisePropertyChanged(nameof(OppsFontSize));
            }
        }

        public ColorPickerViewModel OppsForegroundBrush
        {
            get => _oppsForegroundBrush;
            set
            {
                _oppsForegroundBrush = value;
                RaisePropertyChanged(nameof(OppsForegroundBrush));
            }
        }

        public int MaxOppsToShowOpps
        {
            get => _maxOppsToShowOpps;
            set
            {
                _maxOppsToShowOpps = value;
                RaisePropertyChanged(nameof(MaxOppsToShowOpps));
            }
        }

        /// <summary>
        /// StatOpacityInCaseOfSmallSample is a double and MaxOppsToEnableStatOpacity an int, and
        /// both are copied as they are with no range check, so a value such as a negative opacity
        /// reaches the model unchanged.
        /// </summary>
        public double StatOpacityInCaseOfSmallSample
        {
            get => _statOpacityInCaseOfSmallSample;
            set
            {
                _statOpacityInCaseOfSmallSample = value;
                RaisePropertyChanged(nameof(StatOpacityInCaseOfSmallSample));
            }
        }

        public int MaxOppsToEnableStatOpacity
        {
            get => _maxOppsToEnableStatOpacity;
            set
            {
                _maxOppsToEnableStatOpacity = value;
                RaisePropertyChanged(nameof(MaxOppsToEnableStatOpacity));
            }
        }

        public bool IsOpportunitiesInScopes
        {
            get => _isOpportunitiesInScopes;
            set
            {
                _isOpportunitiesInScopes = value;
                RaisePropertyChanged(nameof(IsOpportunitiesInScopes));
            }
        }
    }
}
