/*
 * Edits one bet-sizing option: SetModel copies a BetSizingOption's fields into bindable
 * properties, the UI changes them with change notifications, and GetModel writes them back into a
 * given model. The four sizing-unit flags ToPot, InM, InBB and ToPrevAction are kept mutually
 * exclusive by their setters, except while SetModel runs, when muteNotifyEvents suspends that so
 * loaded values are copied as stored. The two ranges are wrapped in RangeViewModel instances
 * created during SetModel.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Common;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    public class BetSizingOptionViewModel: ViewModelBase<BetSizingOption>
    {
        /// <summary>
        /// True only during SetModel; it stops the unit-flag setters from clearing each other,
        /// while RaisePropertyChanged still fires for every assignment.
        /// </summary>
        private bool muteNotifyEvents;

        private List<ActionTypes> availableActionTypes;
        public List<ActionTypes> AvailableActionTypes
        {
            get { return availableActionTypes; }
            set { availableActionTypes = value; }
        }

        private List<HandStage> availableHandStages;
        public List<HandStage> AvailableHandStages
        {
            get { return availableHandStages; }
            set { availableHandStages = value; }
        }

        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set 
            {
                description = value;
                RaisePropertyChanged("Description");
            }
        }

        private ActionTypes actionType;
        public ActionTypes ActionType
        {
            get
            {
                return actionType;
            }

            set
            {
                actionType = value;
                RaisePropertyChanged("ActionType");
            }
        }

        private HandStage handStage;
        public HandStage HandStage
        {
            get
            {
                return handStage;
            }

            set
            {
                handStage = value;
                RaisePropertyChanged("HandStage");
            }
        }

        private RangeViewModel amountToXRange;
        public RangeViewModel AmountToXRange
        {
            get
            {
                return amountToXRange;
            }

            set
            {
                amountToXRange = value;
                RaisePropertyChanged("AmountToXRange");
            }
        }

        private RangeViewModel effStacksizeToXRange;
        public RangeViewModel EffStacksizeToXRange
        {
            get
            {
                return effStacksizeToXRange;
            }

            set
            {
                effStacksizeToXRange = value;
                RaisePropertyChanged("EffStacksizeToXRange");
            }
        }

        /// <summary>
        /// IsAllin and IsNotAllin are independent here: neither setter touches the other, so both
        /// can be true, or both false, at once.
        /// </summary>
        private bool isAllin;
        public bool IsAllin
        {
            get
            {
                return isAllin;
            }

            set
            {
                isAllin = value;
                RaisePropertyChanged("IsAllin");
            }
        }

        private bool isNotAllin;
        public bool IsNotAllin
        {
            get
            {
                return isNotAllin;
            }
            set
            {
                isNotAllin = value;
                RaisePropertyChanged("IsNotAllin");
            }
        }

        /// <summary>
        /// Setting a unit flag to true clears the other three; e.g. with InBB true, setting ToPot =
        /// true runs InBB = false, InM = false, ToPrevAction = false. Those calls pass false, so
        /// they clear nothing further, and setting any flag to false leaves the others unchanged.
        /// </summary>
        private bool toPot;
        public bool ToPot
        {
            get
            {
                return toPot;
            }

            set
            {
                toPot = value;
                RaisePropertyChanged("ToPot");

                // Skipped while loading, so a model with several unit flags true keeps all of them
                // after SetModel.
                if (!muteNotifyEvents && value)
                {
                    InBB = false;
                    InM = false;
                    ToPrevAction = false;
                }
            }
        }

        private bool inM;
        public bool InM
        {
            get
            {
                return inM;
            }

            set
            {
                inM = value;
                RaisePropertyChanged("InM");

                if (!muteNotifyEvents && value)
                {
                    InBB = false;
                    ToPot = false;
                    ToPrevAction = false;
                }
            }
        }

        private bool inBB;
        public bool InBB
        {
            get
            {
                return inBB;
            }

            set
            {
                inBB = value;
                RaisePropertyChanged("InBB");

                if (!muteNotifyEvents && value)
                {
                    InM = false;
                    ToPot = false;
                    ToPrevAction = false;
                }
            }
        }

        private bool toPrevAction;
        public bool ToPrevAction
        {
            get
            {
                return toPrevAction;
            }

            set
            {
                toPrevAction = value;
                RaisePropertyChanged("ToPrevAction");

                if (!muteNotifyEvents && value)
                {
                    InBB = false;
                    ToPot = false;
                    InM = false;
                }
            }
        }

        /// <summary>
        /// Offers only Bet, Raise and Call as action choices and Preflop and Postflop as stages;
        /// the two ranges are not created here.
        /// </summary>
        public BetSizingOptionViewModel() : base(null)
        {
            AvailableActionTypes = new List<ActionTypes> { ActionTypes.Bet, ActionTypes.Raise, ActionTypes.Call };
            AvailableHandStages = new List<HandStage> { HandStage.Preflop, HandStage.Postflop };
        }

        public override void SetModel(BetSizingOption model)
        {
            // Set before the unit flags are assigned and cleared after them; without it, loading
            // ToPot after InBB would reset InBB to false.
            muteNotifyEvents = true;

            Description = model.Description;
            ActionType = model.ActionType;
            HandStage = model.HandStage;
            // Each load builds new RangeViewModel objects, replacing any earlier ones, with null
            // for the two other constructor arguments.
            AmountToXRange = new RangeViewModel(model.AmountRange, null, null);
            EffStacksizeToXRange = new RangeViewModel(model.StacksizeToXRange, null, null);
            IsAllin = model.IsAllin;
            IsNotAllin = model.NotAllin;
            InBB = model.InBB;
            InM = model.InM;
            ToPot = model.ToPot;
            ToPrevAction = model.ToPrevAction;

            muteNotifyEvents = false;
        }

        /// <summary>
        /// Mutates and returns the passed model rather than creating one; it calls GetModel on both
        /// range view models, so if they are still null it throws a NullReferenceException.
        /// </summary>
        public override BetSizingOption GetModel(BetSizingOption model)
        {
            model.Description = Description;
            model.ActionType = ActionType;
            model.HandStage = HandStage;
            model.AmountRange = AmountToXRange.GetModel();
            model.StacksizeToXRange = EffStacksizeToXRange.GetModel();
            model.IsAllin = IsAllin;
            // The names differ between the two sides: IsNotAllin maps to NotAllin and
            // AmountToXRange to AmountRange.
            model.NotAllin = IsNotAllin;
            model.InBB = InBB;
            model.InM = InM;
            model.ToPot = ToPot;
            model.ToPrevAction = ToPrevAction;

            return model;
        }
    }
}
