/*
 * Exposes the four ConfigPopupDataView fields as bindable properties and copies them back.
 * SetModel reads each model field into its property, and GetModel writes every property into the
 * supplied model before returning that same instance. Each setter stores the value and raises
 * PropertyChanged with its name on every assignment.
 */
namespace ZenreVex.Config
{
    public class ConfigPopupDataViewViewModel : ConfigViewModelBase<ConfigPopupDataView>
    {
        private bool _showAutoVsHero;
        private int _minOppsToShowAutoVsHero;
        private int _minOppsToSubstituteByAutoVsHero;
        private bool _addLeadingZeroToSingleDigitStats;

        /// <summary>
        /// Model, setModel flag and parent go to ConfigViewModelBase unchanged.
        /// </summary>
        public ConfigPopupDataViewViewModel(ConfigPopupDataView model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        /// <summary>
        /// Using the setters rather than the fields means a reload notifies bindings for all four
        /// values.
        /// </summary>
        public override void SetModel(ConfigPopupDataView model)
        {
            ShowAutoVsHero = model.ShowAutoVsHero;
            MinOppsToShowAutoVsHero = model.MinOppsToShowAutoVsHero;
            MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
            AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
        }

        /// <summary>
        /// The assignment order differs from SetModel but does not matter, since the four writes
        /// are independent stores into plain public fields with no side effects.
        /// </summary>
        public override ConfigPopupDataView GetModel(ConfigPopupDataView model)
        {
            model.MinOppsToShowAutoVsHero = MinOppsToShowAutoVsHero;
            model.MinOppsToSubstituteByAutoVsHero = MinOppsToSubstituteByAutoVsHero;
            model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;
            model.ShowAutoVsHero = ShowAutoVsHero;
            return model;
        }

        public bool ShowAutoVsHero
        {
            get => _showAutoVsHero;
            set
            {
                _showAutoVsHero = value;
                RaisePropertyChanged(nameof(ShowAutoVsHero));
            }
        }

        /// <summary>
        /// Threshold counts are accepted as any int, negative included, with no check against each
        /// other.
        /// </summary>
        public int MinOppsToShowAutoVsHero
        {
            get => _minOppsToShowAutoVsHero;
            set
            {
                _minOppsToShowAutoVsHero = value;
                RaisePropertyChanged(nameof(MinOppsToShowAutoVsHero));
            }
        }

        public int MinOppsToSubstituteByAutoVsHero
        {
            get => _minOppsToSubstituteByAutoVsHero;
            set
            {
                _minOppsToSubstituteByAutoVsHero = value;
                RaisePropertyChanged(nameof(MinOppsToSubstituteByAutoVsHero));
            }
        }

        public bool AddLeadingZeroToSingleDigitStats
        {
            get => _addLeadingZeroToSingleDigitStats;
            set
            {
                _addLeadingZeroToSingleDigitStats = value;
                RaisePropertyChanged(nameof(AddLeadingZeroToSingleDigitStats));
            }
        }
    }
}
