/*
 * Presents a BaseStatsRange as five editable RangeViewModel objects: Vpip, Pfr, VpipPfrDifference,
 * Limp and Hands. SetModel builds these from the model and subscribes to each one's
 * PropertyChanged, so an edit inside any range raises the Changed event with this view model.
 * GetModel copies the edited ranges back into a model the caller supplies. IsDefault reports
 * whether every range still matches its unrestricted default.
 */
using System;
using System.ComponentModel;
using Common;
using ZenreVex.RangeResearch;

namespace ZenreVex.Common
{
    public class BaseStatsRangeViewModel : ViewModelBase<BaseStatsRange>, IHasIsDefault
    {

        #region events

        /// <summary>
        /// Raised with this instance when any subscribed range reports a property change. Assigning
        /// a new range through a property setter raises only PropertyChanged, not this event.
        /// </summary>
        public event Action<BaseStatsRangeViewModel> Changed;

        #endregion events


        #region constructors

        public BaseStatsRangeViewModel(BaseStatsRange model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        #endregion constructors


        #region overriden methods

        public override void SetModel(BaseStatsRange model)
        {
            // The first four ranges are created with IsRightInfinityPossible false. Only Hands may
            // have an unbounded upper end, which matches the ZeroToInfInstance default that
            // IsDefault checks for it.
            Vpip = new RangeViewModel(model.VpipRange) {IsRightInfinityPossible = false};
            Pfr = new RangeViewModel(model.PfrRange) {IsRightInfinityPossible = false};
            VpipPfrDifference = new RangeViewModel(model.VpipPfrDifference) {IsRightInfinityPossible = false};
            Limp = new RangeViewModel(model.LimpRange) {IsRightInfinityPossible = false};
            Hands = new RangeViewModel(model.HandsRange);

            // These subscriptions are what link nested edits to Changed. A range assigned later
            // through a property setter is not subscribed here.
            Vpip.PropertyChanged += Range_PropertyChanged;
            Pfr.PropertyChanged += Range_PropertyChanged;
            VpipPfrDifference.PropertyChanged += Range_PropertyChanged;
            Limp.PropertyChanged += Range_PropertyChanged;
            Hands.PropertyChanged += Range_PropertyChanged;
        }

        /// <summary>
        /// Writes into and returns the same model object that was passed in, so the caller's
        /// instance is changed rather than a new one being built.
        /// </summary>
        public override BaseStatsRange GetModel(BaseStatsRange model)
        {
            model.VpipRange = Vpip.GetModel();
            model.PfrRange = Pfr.GetModel();
            model.VpipPfrDifference = VpipPfrDifference.GetModel();
            model.LimpRange = Limp.GetModel();
            model.HandsRange = Hands.GetModel();

            return model;
        }

        public bool IsDefault()
        {
            // True only when all five hold: the first four ranges equal Range.ZeroTo100Instance
            // and Hands equals Range.ZeroToInfInstance. The && chain stops at the first range that
            // differs.
            return
                Vpip.Equals(Range.ZeroTo100Instance) &&
                Pfr.Equals(Range.ZeroTo100Instance) &&
                VpipPfrDifference.Equals(Range.ZeroTo100Instance) &&
                Limp.Equals(Range.ZeroTo100Instance) &&
                Hands.Equals(Range.ZeroToInfInstance);
        }

        #endregion overiden methods


        #region public properties

        private RangeViewModel vpip;

        public RangeViewModel Vpip
        {
            get { return vpip; }
            set
            {
                vpip = value;
                RaisePropertyChanged("Vpip");
            }
        }

        private RangeViewModel pfr;

        public RangeViewModel Pfr
        {
            get { return pfr; }
            set
            {
                pfr = value;
                RaisePropertyChanged("Pfr");
            }
        }

        private RangeViewModel vpipPfrDifference;

        public RangeViewModel VpipPfrDifference
        {
            get { return vpipPfrDifference; }
            set
            {
                vpipPfrDifference = value;
                RaisePropertyChanged("VpipPfrDifference");
            }
        }

        private RangeViewModel limp;

        public RangeViewModel Limp
        {
            get { return limp; }
            set
            {
                limp = value;
                RaisePropertyChanged("Limp");
            }
        }

        private RangeViewModel hands;

        public RangeViewModel Hands
        {
            get { return hands; }
            set
            {
                hands = value;
                RaisePropertyChanged("Hands");
            }
        }

        #endregion public properties


        #region private methods

        /// <summary>
        /// Ignores which property changed and which range sent it, so every notification from any
        /// of the five ranges is forwarded to Changed.
        /// </summary>
        private void Range_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }

        #endregion private methods
    }
}
