/*
 * Keeps eleven boolean position toggles in step with a Positions flags value for a dialog.
 * SetModel splits the flags into the toggles, GetModel folds the toggles back into flags, and the
 * two commands set or clear every toggle at once. Each toggle change raises PropertyChanged, which
 * the view model also handles itself so that IsAllPositionsSelected is true when the combined
 * flags equal the full set of eleven. The constructor attaches that handler and runs it once so
 * the summary flag starts consistent.
 */
using System.ComponentModel;
using System.Windows.Input;

using Common;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    public class PositionsDialogViewModel : ViewModelBase<Positions>
    {
        /// <summary>
        /// Backing fields, one per position toggle; each pairs with a single Positions flag in
        /// SetModel and GetModel.
        /// </summary>
        private bool _isBB;
        private bool _isSB;
        private bool _isBtn;
        private bool _isCo;
        private bool _isMp2;
        private bool _isMp1;
        private bool _isMp;
        private bool _isStraddle;
        private bool _isUtg2;
        private bool _isUtg1;
        private bool _isUtg;

        /// <summary>
        /// Derived summary, recomputed by HandlePropertyChanged after any other property change;
        /// setting it directly changes no toggle.
        /// </summary>
        private bool _isAllPositionsSelected;

        /// <summary>
        /// Each setter raises PropertyChanged even when the value is unchanged, and every such
        /// event reruns HandlePropertyChanged.
        /// </summary>
        public bool IsBB
        {
            get { return _isBB; }
            set
            {
                _isBB = value;
                RaisePropertyChanged(nameof(IsBB));
            }
        }

        public bool IsSB
        {
            get { return _isSB; }
            set
            {
                _isSB = value;
                RaisePropertyChanged(nameof(IsSB));
            }
        }

        public bool IsBTN
        {
            get { return _isBtn; }
            set
            {
                _isBtn = value;
                RaisePropertyChanged(nameof(IsBTN));
            }
        }

        public bool IsCO
        {
            get { return _isCo; }
            set
            {
                _isCo = value;
                RaisePropertyChanged(nameof(IsCO));
            }
        }

        public bool IsMP2
        {
            get { return _isMp2; }
            set
            {
                _isMp2 = value;
                RaisePropertyChanged(nameof(IsMP2));
            }
        }

        public bool IsMP1
        {
            get { return _isMp1; }
            set
            {
                _isMp1 = value;
                RaisePropertyChanged(nameof(IsMP1));
            }
        }

        public bool IsMP
        {
            get { return _isMp; }
            set
            {
                _isMp = value;
                RaisePropertyChanged(nameof(IsMP));
            }
        }

        public bool IsStraddle
        {
            get { return _isStraddle; }
            set
            {
                _isStraddle = value;
                RaisePropertyChanged(nameof(IsStraddle));
            }
        }

        public bool IsUTG2
        {
            get { return _isUtg2; }
            set
            {
                _isUtg2 = value;
                RaisePropertyChanged(nameof(IsUTG2));
            }
        }

        public bool IsUTG1
        {
            get { return _isUtg1; }
            set
            {
                _isUtg1 = value;
                RaisePropertyChanged(nameof(IsUTG1));
            }
        }

        public bool IsUTG
        {
            get { return _isUtg; }
            set
            {
                _isUtg = value;
                RaisePropertyChanged(nameof(IsUTG));
            }
        }

        public bool IsAllPositionsSelected
        {
            get { return _isAllPositionsSelected; }
            set
            {
                _isAllPositionsSelected = value;
                RaisePropertyChanged(nameof(IsAllPositionsSelected));
            }
        }

        public ICommand CheckAllCommand { get; set; }
        public ICommand UncheckAllCommand { get; set; }

        /// <summary>
        /// The handler is attached after the base constructor has run, so the explicit call with a
        /// null property name forces one recomputation of IsAllPositionsSelected from the current
        /// toggles.
        /// </summary>
        public PositionsDialogViewModel(Positions model) : base(model)
        {
            CheckAllCommand = new RelayCommand(CheckAll);
            UncheckAllCommand = new RelayCommand(UncheckAll);
            PropertyChanged += HandlePropertyChanged;
            HandlePropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// A toggle is true when its flag's bit is present; for example, a model of BB | SB sets
        /// IsBB and IsSB and clears the other nine. Each assignment raises PropertyChanged, so the
        /// summary flag is recomputed eleven times and settles after IsStraddle.
        /// </summary>
        public override void SetModel(Positions model)
        {            
            IsBB = (model & Positions.BB) != 0;
            IsSB = (model & Positions.SB) != 0;
            IsBTN = (model & Positions.BTN) != 0;
            IsCO = (model & Positions.CO) != 0;
            IsMP = (model & Positions.MP) != 0;
            IsMP1 = (model & Positions.MP1) != 0;
            IsMP2 = (model & Positions.MP2) != 0;
            IsUTG = (model & Positions.UTG) != 0;
            IsUTG1 = (model & Positions.UTG1) != 0;
            IsUTG2 = (model & Positions.UTG2) != 0;
            IsStraddle = (model & Positions.Straddle) != 0;
        }

        public override Positions GetModel(Positions model)
        {
            // The incoming value is discarded and the result is built only from the eleven
            // toggles, so no other bit is carried over; with only IsBB and IsCO true the result is
            // BB | CO, and with none true it is zero.
            model = 0;

            if(IsBB) model |= Positions.BB;
            if(IsSB) model |= Positions.SB;
            if(IsBTN) model |= Positions.BTN;
            if(IsCO) model |= Positions.CO;
            if(IsMP) model |= Positions.MP;
            if(IsMP1) model |= Positions.MP1;
            if(IsMP2) model |= Positions.MP2;
            if(IsUTG) model |= Positions.UTG;
            if(IsUTG1) model |= Positions.UTG1;
            if(IsUTG2) model |= Positions.UTG2;
            if(IsStraddle) model |= Positions.Straddle;

            return model;
        }

        private void CheckAll()
        {
            // Chained assignment sets the properties right to left, IsStraddle first and IsBB
            // last, each raising its own PropertyChanged.
            IsBB = IsSB = IsBTN = IsCO = IsMP = IsMP1 = IsMP2 = IsUTG = IsUTG1 = IsUTG2 = IsStraddle = true;
        }

        private void UncheckAll()
        {
            // Same right-to-left order as CheckAll; clearing IsStraddle first already makes the
            // combined flags fall short of the full set.
            IsBB = IsSB = IsBTN = IsCO = IsMP = IsMP1 = IsMP2 = IsUTG = IsUTG1 = IsUTG2 = IsStraddle = false;
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skipping its own property keeps the handler from reacting to the summary flag it
            // writes.
            if(e.PropertyName != nameof(IsAllPositionsSelected))
            {
                var isAllPositionsSelected = GetModel() == (Positions.BB | Positions.SB | Positions.BTN | Positions.CO | Positions.MP | Positions.MP1 |
                    Positions.MP2 | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.Straddle);
                // Assigning only on a change avoids raising a redundant PropertyChanged for the
                // summary flag.
                if(isAllPositionsSelected != IsAllPositionsSelected)
                {
                    IsAllPositionsSelected = isAllPositionsSelected;
                }
            }
        }
    }
}
