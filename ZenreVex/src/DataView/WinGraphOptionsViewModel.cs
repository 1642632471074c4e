/*
 * Edits win graph options through its own copies of the five settings: SetModel loads them from a
 * WinGraphOptions and GetModel writes them back into the model it is given and returns it. A model
 * sees changes only when GetModel is called. IsTourneysGraph stays as set in the constructor.
 */
using Common;

namespace ZenreVex.DataView
{
    public class WinGraphOptionsViewModel : ViewModelBase<WinGraphOptions>
    {
        private bool showAmountWon;
        private bool showAllinEv;
        private bool showAmountWonAtSd;
        private bool showAmountWonWithoutSd;
        private Common.AmountUnits amountUnits;

        public WinGraphOptionsViewModel(WinGraphOptions model, bool isTourneysGraph, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            IsTourneysGraph = isTourneysGraph;
        }

        public bool IsTourneysGraph { get; }

        /// <summary>
        /// Assigned through the properties, so each setting raises its change notification as it
        /// loads.
        /// </summary>
        public override void SetModel(WinGraphOptions model)
        {
            ShowAmountWon = model.ShowAmountWon;
            ShowAllinEv = model.ShowAllinEv;
            ShowAmountWonAtSd = model.ShowAmountWonAtSd;
            ShowAmountWonWithoutSd = model.ShowAmountWonWithoutSd;
            AmountUnits = model.AmountUnits;
        }

        /// <summary>
        /// All five fields of the given model are overwritten, changed or not.
        /// </summary>
        public override WinGraphOptions GetModel(WinGraphOptions model)
        {
            model.ShowAmountWon = ShowAmountWon;
            model.ShowAllinEv = ShowAllinEv;
            model.ShowAmountWonAtSd = ShowAmountWonAtSd;
            model.ShowAmountWonWithoutSd = ShowAmountWonWithoutSd;
            model.AmountUnits = AmountUnits;
            return model;
        }

        public bool ShowAmountWon
        {
            get => showAmountWon;
            set { showAmountWon = value; RaisePropertyChanged(nameof(ShowAmountWon)); }
        }

        public bool ShowAllinEv
        {
            get => showAllinEv;
            set { showAllinEv = value; RaisePropertyChanged(nameof(ShowAllinEv)); }
        }

        public bool ShowAmountWonAtSd
        {
            get => showAmountWonAtSd;
            set { showAmountWonAtSd = value; RaisePropertyChanged(nameof(ShowAmountWonAtSd)); }
        }

        public bool ShowAmountWonWithoutSd
        {
            get => showAmountWonWithoutSd;
            set { showAmountWonWithoutSd = value; RaisePropertyChanged(nameof(ShowAmountWonWithoutSd)); }
        }

        public Common.AmountUnits AmountUnits
        {
            get => amountUnits;
            set { amountUnits = value; RaisePropertyChanged(nameof(AmountUnits)); }
        }
    }
}
