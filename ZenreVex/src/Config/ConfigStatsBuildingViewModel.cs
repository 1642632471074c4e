/*
 * Holds three statistics-building settings as bindable properties. SetModel loads them from a
 * ConfigStatsBuilding through the property setters, so each load raises one change notification
 * per property. GetModel writes them back onto the instance passed in. No value is checked or
 * converted in either direction.
 */
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Copies the statistics building settings into bindable properties and back. Edits reach the
    /// model only when GetModel is called.
    /// </summary>
    public class ConfigStatsBuildingViewModel : ConfigViewModelBase<ConfigStatsBuilding>
    {
        /// <summary>
        /// Backing fields for the properties below. In this class they are written only through the
        /// property setters, so every change raises a notification.
        /// </summary>
        private bool _autoHeroIsFishOr1RegLeft;
        private int _maxBreakDuringSessionMin;
        private bool _excludePlayMoneyHandsFromStats;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigStatsBuildingViewModel(ConfigStatsBuilding model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigStatsBuilding model)
        {
            // Assigns through the properties rather than the fields, so a view already bound to
            // this object shows the loaded values.
            AutoHeroIsFishOr1RegLeft = model.AutoHeroIsFishOr1RegLeft;
            MaxBreakDuringSessionMin = model.MaxBreakDuringSessionMin;
            ExcludePlayMoneyHandsFromStats = model.ExcludePlayMoneyHandsFromStats;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigStatsBuilding GetModel(ConfigStatsBuilding model)
        {
            // Overwrites the given object's values in place and returns that same instance, not a
            // copy. A caller that wants the edits kept must pass the settings object it means to
            // keep.
            model.AutoHeroIsFishOr1RegLeft = AutoHeroIsFishOr1RegLeft;
            model.MaxBreakDuringSessionMin = MaxBreakDuringSessionMin;
            model.ExcludePlayMoneyHandsFromStats = ExcludePlayMoneyHandsFromStats;

            return model;
        }

        public bool AutoHeroIsFishOr1RegLeft
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _autoHeroIsFishOr1RegLeft; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _autoHeroIsFishOr1RegLeft = value;
                RaisePropertyChanged(nameof(AutoHeroIsFishOr1RegLeft));
            }
        }

        /// <summary>
        /// In minutes.
        /// </summary>
        public int MaxBreakDuringSessionMin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _maxBreakDuringSessionMin; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Any int is stored as given, including zero or negative minutes; no range is
                // enforced here.
                _maxBreakDuringSessionMin = value;
                RaisePropertyChanged(nameof(MaxBreakDuringSessionMin));
            }
        }

        public bool ExcludePlayMoneyHandsFromStats
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _excludePlayMoneyHandsFromStats; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _excludePlayMoneyHandsFromStats = value;
                RaisePropertyChanged(nameof(ExcludePlayMoneyHandsFromStats));
            }
        }
    }
}
