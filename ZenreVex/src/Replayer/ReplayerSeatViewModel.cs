using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// A seat of the replayed table: shows its ReplayerSeatState and raises the animations of a
    /// step, which the seat's view plays.
    /// </summary>
    public class ReplayerSeatViewModel : ObservableObject
    {
        private string stacksize;
        private double betAmount;
        private double chipsAmount;
        private List<List<ReplayerChip>> chipHeaps;
        private List<ReplayerCardViewModel> hiddenCards;
        private List<ReplayerCardViewModel> visibleCards;
        private bool isCardsHidden;
        private bool isCardsVisible;
        private bool isActive;
        private bool isFolded;
        private RectViewModel seatBounds = new RectViewModel(new Rect());
        private Point chipsLeftBottomCorner;
        private double chipsBottom;
        private double chipWidth;
        private double cardWidth;

        public ReplayerSeatViewModel(ReplayerSeatState state, ReplayerProfile replayerProfile, int tableSize, ReplayerHandViewModel parentHandViewModel)
        {
            ReplayerProfile = replayerProfile;
            ParentHandViewModel = parentHandViewModel;
            Nickname = state.Nickname;
            SeatNmb = state.SeatNmb;
            IsDealer = state.IsDealer;

            // The player of the preferred seat (the hero when none is given) sits at the bottom
            // centre, the others clockwise from him in seat order.
            int preferredSeatNmb = parentHandViewModel.Hand.FindPlayer(parentHandViewModel.NicknameOnPrefferedSeat ?? parentHandViewModel.Hand.Heroname)?.SeatNmb ?? 1;
            Position = ((SeatNmb - preferredSeatNmb) % tableSize + tableSize) % tableSize;

            SetState(state);
        }

        public event Action ChipsAnimated;
        public event Action ChipsBackAnimated;
        public event Action<double, double> ExtraChipsAnimated;
        public event Action<double, double> ExtraChipsBackAnimated;
        public event Action<Point> ChipsToPotAnimated;
        public event Action<Point> ChipsToPotBackAnimated;
        public event Action<ActionTypes> ActionAnimated;
        public event Action FoldAnimated;
        public event Action FoldBackAnimated;
        public event Action<double, double> ChipsToWinnerAnimated;
        public event Action IsActiveAnimated;

        public ReplayerHandViewModel ParentHandViewModel { get; }

        public ReplayerProfile ReplayerProfile { get; private set; }

        public string Nickname { get; }

        public int SeatNmb { get; }

        public bool IsDealer { get; }

        /// <summary>
        /// Place at the table counted clockwise from the bottom centre.
        /// </summary>
        public int Position { get; }

        public string Stacksize
        {
            get { return stacksize; }
            set { stacksize = value; RaisePropertyChanged(nameof(Stacksize)); }
        }

        /// <summary>
        /// The bet as shown: in big blinds or in chips, as ConfigReplayer says.
        /// </summary>
        public double BetAmount
        {
            get { return betAmount; }
            set { betAmount = value; RaisePropertyChanged(nameof(BetAmount)); }
        }

        /// <summary>
        /// The chips drawn in front of the seat, always in the hand's amounts.
        /// </summary>
        public double ChipsAmount
        {
            get { return chipsAmount; }
            set
            {
                chipsAmount = value;
                ChipHeaps = ReplayerProfile == null ? null : ChipHelper.GetChipHeaps(ChipHelper.GetChips(value, ReplayerProfile.Chips), ReplayerProfile.MaxChipHeapsInBet, ReplayerProfile.MaxChipsInHeap);
                RaisePropertyChanged(nameof(ChipsAmount));
            }
        }

        public List<List<ReplayerChip>> ChipHeaps
        {
            get { return chipHeaps; }
            private set { chipHeaps = value; RaisePropertyChanged(nameof(ChipHeaps)); }
        }

        /// <summary>
        /// Cards dealt face down.
        /// </summary>
        public List<ReplayerCardViewModel> HiddenCards
        {
            get { return hiddenCards; }
            private set { hiddenCards = value; RaisePropertyChanged(nameof(HiddenCards)); }
        }

        public List<ReplayerCardViewModel> VisibleCards
        {
            get { return visibleCards; }
            private set { visibleCards = value; RaisePropertyChanged(nameof(VisibleCards)); }
        }

        public bool IsCardsHidden
        {
            get { return isCardsHidden; }
            set { isCardsHidden = value; RaisePropertyChanged(nameof(IsCardsHidden)); }
        }

        public bool IsCardsVisible
        {
            get { return isCardsVisible; }
            set { isCardsVisible = value; RaisePropertyChanged(nameof(IsCardsVisible)); }
        }

        public bool IsActive
        {
            get { return isActive; }
            private set { isActive = value; RaisePropertyChanged(nameof(IsActive)); }
        }

        public bool IsFolded
        {
            get { return isFolded; }
            private set { isFolded = value; RaisePropertyChanged(nameof(IsFolded)); }
        }

        public RectViewModel SeatBounds
        {
            get { return seatBounds; }
            private set { seatBounds = value; RaisePropertyChanged(nameof(SeatBounds)); }
        }

        public Point ChipsLeftBottomCorner
        {
            get { return chipsLeftBottomCorner; }
            private set { chipsLeftBottomCorner = value; RaisePropertyChanged(nameof(ChipsLeftBottomCorner)); }
        }

        /// <summary>
        /// How far the chips' bottom lies above the table's bottom.
        /// </summary>
        public double ChipsBottom
        {
            get { return chipsBottom; }
            private set { chipsBottom = value; RaisePropertyChanged(nameof(ChipsBottom)); }
        }

        public double ChipWidth
        {
            get { return chipWidth; }
            private set { chipWidth = value; RaisePropertyChanged(nameof(ChipWidth)); }
        }

        /// <summary>
        /// Shows the state as it is, without animations.
        /// </summary>
        public void SetState(ReplayerSeatState state)
        {
            bool inBB = ConfigReplayer.I.ShowBbsInsteadOfAmounts;
            Stacksize = state.IsDealtIn ? (inBB ? state.StacksizeInBB.Rounded(2) + " bb" : state.Stacksize.Rounded(2).ToString()) : null;
            BetAmount = (inBB ? state.BetAmountInBB : state.BetAmount).Rounded(2);
            ChipsAmount = state.BetAmount;
            IsFolded = state.IsFolded;

            List<ReplayerCardViewModel> cards = state.ShownCards?.Select((x, i) => new ReplayerCardViewModel { Card = x, Bounds = GetCardBounds(i) }).ToList();
            if (cards != null)
                VisibleCards = cards;
            else if (HiddenCards == null || HiddenCards.Count != state.CardsCount)
                HiddenCards = Enumerable.Range(0, state.CardsCount).Select(i => new ReplayerCardViewModel { IsHidden = true, Bounds = GetCardBounds(i) }).ToList();
            IsCardsVisible = !state.IsFolded && cards != null;
            IsCardsHidden = !state.IsFolded && cards == null && state.CardsCount > 0;

            if (IsActive != state.IsActive)
            {
                IsActive = state.IsActive;
                IsActiveAnimated?.Invoke();
            }
        }

        /// <summary>
        /// Called after SetState(newState) when stepping forward.
        /// </summary>
        public void AnimateStateSwitchToNext(ReplayerSeatState oldState, ReplayerSeatState newState)
        {
            if (newState.LastAction != ActionTypes.Undefined)
                ActionAnimated?.Invoke(newState.LastAction);

            if (newState.IsFolded && !oldState.IsFolded)
                FoldAnimated?.Invoke();

            if (newState.WonAmount > 0)
            {
                ChipsToWinnerAnimated?.Invoke(newState.WonAmount, BetAmount);
            }
            else if (newState.BetAmount > oldState.BetAmount)
            {
                if (oldState.BetAmount > 0)
                {
                    // The bet grows by the extra chips, which add themselves when they arrive.
                    BetAmount = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? oldState.BetAmountInBB : oldState.BetAmount).Rounded(2);
                    ChipsAmount = oldState.BetAmount;
                    ExtraChipsAnimated?.Invoke(newState.BetAmount - oldState.BetAmount, ConfigReplayer.I.ShowBbsInsteadOfAmounts ? newState.BetAmountInBB - oldState.BetAmountInBB : newState.BetAmount - oldState.BetAmount);
                }
                else
                {
                    ChipsAnimated?.Invoke();
                }
            }
        }

        /// <summary>
        /// Called after SetState(newState) when stepping back.
        /// </summary>
        public void AnimateStateSwitchToPrevious(ReplayerSeatState oldState, ReplayerSeatState newState)
        {
            if (oldState.IsFolded && !newState.IsFolded)
                FoldBackAnimated?.Invoke();

            // Leaving the final state the bets are simply shown again.
            if (oldState.WonAmount > 0 || newState.BetAmount == oldState.BetAmount)
                return;

            if (newState.BetAmount > oldState.BetAmount)
            {
                // Back to the street before: the bets come back out of the pot.
                ChipsToPotBackAnimated?.Invoke(ParentHandViewModel.PotChipsStartPoint);
            }
            else if (newState.BetAmount > 0)
            {
                ExtraChipsBackAnimated?.Invoke(oldState.BetAmount - newState.BetAmount, ConfigReplayer.I.ShowBbsInsteadOfAmounts ? oldState.BetAmountInBB - newState.BetAmountInBB : oldState.BetAmount - newState.BetAmount);
            }
            else
            {
                // The chips go back to the seat and are cleared when they get there.
                BetAmount = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? oldState.BetAmountInBB : oldState.BetAmount).Rounded(2);
                ChipsAmount = oldState.BetAmount;
                ChipsBackAnimated?.Invoke();
            }
        }

        public void RaiseChipsToPotAnimated(Point potCenter)
        {
            if (ChipsAmount > 0)
                ChipsToPotAnimated?.Invoke(potCenter);
        }

        /// <summary>
        /// Lays the seat, its chips and its cards out on a table of the size.
        /// </summary>
        public void Arrange(Size size, ReplayerProfile replayerProfile, int tableSize)
        {
            ReplayerProfile = replayerProfile;
            Point center = replayerProfile.GetSeatCenter(Position, tableSize).Scale(size.Width, size.Height);
            double width = replayerProfile.SeatWidth * size.Width;
            double height = replayerProfile.SeatHeight * size.Height;
            SeatBounds = new RectViewModel(new Rect(center.X - width / 2, center.Y - height / 2, width, height));
            ChipsLeftBottomCorner = replayerProfile.GetChipsLeftBottomCorner(Position, tableSize).Scale(size.Width, size.Height);
            ChipsBottom = size.Height - ChipsLeftBottomCorner.Y;
            ChipWidth = replayerProfile.ChipWidth * size.Width;
            cardWidth = replayerProfile.SeatCardWidth * size.Width;
            ArrangeCards();
        }

        /// <summary>
        /// Cards lie side by side from the seat's left, 1.4 times as high as wide. The card view
        /// models tell no changes, so the lists are given anew.
        /// </summary>
        private void ArrangeCards()
        {
            HiddenCards = HiddenCards?.Select((x, i) => new ReplayerCardViewModel { IsHidden = true, Bounds = GetCardBounds(i) }).ToList();
            VisibleCards = VisibleCards?.Select((x, i) => new ReplayerCardViewModel { Card = x.Card, Bounds = GetCardBounds(i) }).ToList();
        }

        private Rect GetCardBounds(int index)
        {
            return new Rect(index * cardWidth, 0, cardWidth, cardWidth * 1.4);
        }
    }
}
