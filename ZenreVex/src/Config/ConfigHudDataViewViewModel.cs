/*
 * Exposes the ConfigHudDataView fields as bindable properties for a settings view and copies them
 * back on request. SetModel copies ShowOpportunities, the two AutoVsHero thresholds,
 * ShowAutoVsHero and AddLeadingZeroToSingleDigitStats into properties. GetModel writes those same
 * five into the supplied model and returns it. Each setter stores its value and raises
 * PropertyChanged with the property name on every assignment, whether or not the value changed.
 */
namespace ZenreVex.Config
{
    public class ConfigHudDataViewViewModel : ConfigViewModelBase<ConfigHudDataView>
    {
        private bool _showOpportunities;
        private int _verticalOffsetBetweenStats;
        private int _horizontalOffsetBetweenStats;
        private int _minOppsToShowAutoVsHero;
        private int _minOppsToSubstituteByAutoVsHero;
        private bool _showAutoVsHero;
        private bool _addLeadingZeroToSingleDigitStats;

        /// <summary>
        /// All three arguments pass unchanged to ConfigViewModelBase; no extra setup happens here.
        /// </summary>
        public ConfigHudDataViewViewModel(ConfigHudDataView model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        /// <summary>
        /// Goes through the property setters, so loading a model raises one change notification per
        /// copied field.
        /// </summary>
        public override void SetModel(ConfigHudDataView model)
        {
            ShowOpportunities = model.ShowOpportunities;
            MinOppsToShowAutoVsHero = model.MinOppsToShowAutoVsHero;
            MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
            ShowAutoVsHero = model.ShowAutoVsHero;
            AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
        }

        /// <summary>
        /// Mutates the passed-in instance field by field and returns that same reference, so the
        /// caller may ignore the return value or chain on it.
        /// </summary>
        public override ConfigHudDataView GetModel(ConfigHudDataView model)
        {
            model.ShowOpportunities = ShowOpportunities;
            model.MinOppsToShowAutoVsHero = MinOppsToShowAutoVsHero;
            model.MinOppsToSubstituteByAutoVsHero = MinOppsToSubstituteByAutoVsHero;
            model.ShowAutoVsHero = ShowAutoVsHero;
            model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;
            return model;
        }

        public bool ShowOpportunities
        {
            get => _showOpportunities;
            set
            {
                _showOpportunities = value;
                RaisePropertyChanged(nameof(ShowOpportunities));
            }
        }

        public int VerticalOffsetBetweenStats
        {
            get => _verticalOffsetBetweenStats;
            set
            {
                _verticalOffsetBetweenStats = value;
                RaisePropertyChanged(nameof(VerticalOffsetBetweenStats));
            }
        }

        public int HorizontalOffsetBetweenStats
        {
            get => _horizontalOffsetBetweenStats;
            set
            {
                _horizontalOffsetBetweenStats = value;
                RaisePropertyChanged(nameof(HorizontalOffsetBetweenStats));
            }
        }

        /// <summary>
        /// MinOppsToShowAutoVsHero and MinOppsToSubstituteByAutoVsHero are plain ints copied
        /// without bounds or ordering checks, so a substitute threshold below the show threshold
        /// passes through as entered.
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

        /// <summary>
        /// ShowAutoVsHero is copied independently of the two thresholds; nothing here ties them
        /// together, so turning it off keeps the threshold values.
        /// </summary>
        public bool ShowAutoVsHero
        {
            get => _showAutoVsHero;
            set
            {
                _showAutoVsHero = value;
                RaisePropertyChanged(nameof(ShowAutoVsHero));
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
