/*
 * Replays one poker hand: the constructor turns a Hand into a list of ReplayerHandState snapshots,
 * and the view model shows one of them at a time through bindable pot, board, pot-odds and seat
 * properties. Every navigation method calls SetHandState with the target state first and only then
 * moves CurrentHandStateIndex. During SetHandState the index therefore still points at the state
 * being left, so the old and new states can be compared to pick the animation direction. Stepping
 * one action at a time also runs the street-change animations, while jumps are applied without
 * animation. Layout values are profile fractions that are recomputed whenever ReplayerSize is set.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Media.Imaging;
using ZenreVex.Config;
using ZenreVex.Replayer.Helpers;



namespace ZenreVex.Replayer
{
    /// <summary>
    /// Hand, HandStates, Seats, ReplayerProfile and TableImage have setters that raise no
    /// PropertyChanged, so replacing them after construction does not refresh bindings; only the
    /// layout, pot, board and odds properties notify through ObservableObject.
    /// </summary>
    public class ReplayerHandViewModel :
      ObservableObject,
      IReplayerHandNavigationStateProvider,
      IReplayerHandNavigationObserver
    {
        Hand hand;

        public Hand Hand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { hand = value; }
        }

        string nicknameOnPrefferedSeat;

        public string NicknameOnPrefferedSeat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return nicknameOnPrefferedSeat; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { nicknameOnPrefferedSeat = value; }
        }

        readonly bool isMini;

        public bool IsMini
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isMini; }
        }

        /// <summary>
        /// The hand's states built with the cards ConfigReplayer shows, on the profile chosen for
        /// the hand's room, showing the first state; the player of nicknameOnPrefferedSeat sits
        /// at the bottom of the table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReplayerHandViewModel(Hand hand, string nicknameOnPrefferedSeat, bool isMini)
        {
            this.hand = hand;
            this.nicknameOnPrefferedSeat = nicknameOnPrefferedSeat;
            this.isMini = isMini;
            // Seat numbers can exceed the declared table size, so the larger value is used; a hand
            // declared with 6 seats but a player on seat 9 gives TableSize 9. DefaultIfEmpty(0)
            // keeps Max from throwing when the hand has no players.
            TableSize = Math.Max(hand.TableSize, hand.Players.Select(x => x.SeatNmb).DefaultIfEmpty(0).Max());
            // The profile must be set before the image is loaded and before SetHandState runs,
            // because SetHandState reads its chip settings and hands it to each new seat view
            // model.
            ReplayerProfile = ReplayerProfile.GetForRoom(hand.Room);
            TableImage = new BitmapImage(new Uri(ReplayerProfile.TableImageFileName));
            // The card visibility flags are read only here, so changing them in the config later
            // does not rebuild the states.
            HandStates = ReplayerHandStatesBuilder.Build(hand, ConfigReplayer.I.ShowHerosCards, ConfigReplayer.I.ShowOpponentsCards);
            // HandStates must hold at least one state; this indexing sits outside SetHandState's
            // try block, so an empty list makes the constructor throw. Seats is still null here,
            // so this call creates the seat view models, and CurrentHandStateIndex is still 0.
            SetHandState(HandStates[0], false);
        }



        /// <summary>
        /// Raised by AddAnimationsToNextState with the street just entered.
        /// </summary>
        public event Action<Streets> StreetCardsAnimated;
        /// <summary>
        /// Raised by AddAnimationsToPreviosState with the street being left.
        /// </summary>
        public event Action<Streets> StreetCardsBackAnimated;

        /// <summary>
        /// Raised at the end of a SetHandState call that throws no exception, after every property
        /// of the new state has been applied.
        /// </summary>
        public event Action<ReplayerHandViewModel, ReplayerHandStateChangedEventArgs> HandStateChanged;

        /// <summary>
        /// Reads the stored index directly, so inside SetHandState it still returns the state being
        /// left.
        /// </summary>
        public ReplayerHandState CurrentHandState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return HandStates[CurrentHandStateIndex]; }
        }

        #region States
        List<ReplayerHandState> handStates;

        public List<ReplayerHandState> HandStates
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return handStates; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { handStates = value; }
        }
        #endregion

        /// <summary>
        /// Set once in the constructor, then passed to each seat view model when it is created and
        /// on every Arrange call.
        /// </summary>
        public int TableSize;

        #region ReplayerProfile
        ReplayerProfile replayerProfile;
        public ReplayerProfile ReplayerProfile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return replayerProfile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { replayerProfile = value; }
        }
        #endregion

        #region TableImage
        BitmapImage tableImage;
        /// <summary>
        /// TableImage
        /// </summary>
        public BitmapImage TableImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tableImage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { tableImage = value; }
        }
        #endregion

        #region Seats

        List<ReplayerSeatViewModel> seats;
        /// <summary>
        /// Seats
        /// </summary>
        public List<ReplayerSeatViewModel> Seats
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return seats; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { seats = value; }
        }

        #endregion

        #region ReplayerSize
        /// <summary>
        /// ReplayerSize
        /// </summary>
        Size replayerSize;
        public Size ReplayerSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return replayerSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                replayerSize = value;
                // Layout is recomputed before the ReplayerSize notification goes out, so listeners
                // reacting to it already see the new seat positions and sizes.
                OnReplayerSizeChanged();
                RaisePropertyChanged("ReplayerSize");
            }
        }
        #endregion

        Point playingAreaVerticalOffset;
        public Point PlayingAreaVerticalOffset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return playingAreaVerticalOffset; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                playingAreaVerticalOffset = value;
                RaisePropertyChanged("PlayingAreaVerticalOffset");
            }
        }

        #region BoardCardsStartPoint

        Point boardCardsStartPoint;
        public Point BoardCardsStartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return boardCardsStartPoint; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                boardCardsStartPoint = value;
                RaisePropertyChanged("BoardCardsStartPoint");
            }
        }
        #endregion

        #region PotStartPoint

        Point potStartPoint;
        public Point PotStartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return potStartPoint; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                potStartPoint = value;
                RaisePropertyChanged("PotStartPoint");
            }
        }
        #endregion

        #region PotChipsStartPoint

        Point potChipsStartPoint;
        public Point PotChipsStartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return potChipsStartPoint; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                potChipsStartPoint = value;
                RaisePropertyChanged("PotChipsStartPoint");
            }
        }
        #endregion

        #region PotFontSize

        double potFontSize;
        public double PotFontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return potFontSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                potFontSize = value;
                RaisePropertyChanged("PotFontSize");
            }
        }
        #endregion

        #region BoardCardWidth

        double boardCardWidth;
        public double BoardCardWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return boardCardWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                boardCardWidth = value;
                RaisePropertyChanged("BoardCardWidth");
            }
        }
        #endregion

        #region BoardCards

        List<Card> boardCards;
        public List<Card> BoardCards
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return boardCards; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                boardCards = value;
                RaisePropertyChanged("BoardCards");
            }
        }
        #endregion

        #region Pot

        double pot;
        public double Pot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                pot = value;

                RaisePropertyChanged("Pot");
            }
        }
        #endregion

        #region PotChipHeaps

        /// <summary>
        /// Built from the raw InitialPot amount by SetHandState, even when BBs are displayed;
        /// AddAnimationsToNextState sets it to null at the final state.
        /// </summary>
        List<List<ReplayerChip>> potChipHeaps;
        public List<List<ReplayerChip>> PotChipHeaps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return potChipHeaps; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                potChipHeaps = value;
                RaisePropertyChanged("PotChipHeaps");
            }
        }
        #endregion

        #region InitialPot

        /// <summary>
        /// InitialPot
        /// </summary>
        double initialPot;
        public double InitialPot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return initialPot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                initialPot = value;
                RaisePropertyChanged("InitialPot");
            }
        }
        #endregion

        #region CurrentHandStateIndex



        int currentHandStateIndex;

        public int CurrentHandStateIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return currentHandStateIndex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Neither range-checked nor followed by a PropertyChanged notification. The
                // navigation methods set it last, so StateUpdated subscribers see a state that has
                // already been applied.
                currentHandStateIndex = value;
                stateUpdated?.Invoke();
            }
        }
        #endregion

        #region ChipWidth

        double chipWidth;
        public double ChipWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chipWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                chipWidth = value;
                RaisePropertyChanged("ChipWidth");
            }
        }
        #endregion

        #region ColorMarkerWidth

        double colorMarkerWidth;
        public double ColorMarkerWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return colorMarkerWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                colorMarkerWidth = value;
                RaisePropertyChanged("ColorMarkerWidth");
            }
        }
        #endregion

        PotOdds potOdds;

        public PotOdds PotOdds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return potOdds; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                potOdds = value;
                RaisePropertyChanged("PotOdds");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetHandState(ReplayerHandState handState, bool animated)
        {
            try
            {
                // Shows either BBs or money, depending on the config, rounded to two decimals
                // before Rounded(); a pot of 3.14159 BB is shown as 3.14.
                Pot = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.PotInBB, 2) : Math.Round(handState.Pot, 2)).Rounded();
                // The chips are derived from the money amount of InitialPot, never the BB value,
                // so the heaps match the real pot size. The profile caps the number of heaps and
                // the number of chips per heap.
                PotChipHeaps = ChipHelper.GetChipHeaps(ChipHelper.GetChips(handState.InitialPot.Rounded(), this.ReplayerProfile.Chips), this.ReplayerProfile.MaxChipHeapsInPot, this.ReplayerProfile.MaxChipsInHeap);
                InitialPot = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.InitialPotInBB, 2) : Math.Round(handState.InitialPot, 2)).Rounded();
                // Copied, so later edits to the displayed list cannot alter the stored state; a
                // null board stays null.
                BoardCards = ((handState.BoardCards != null) ? handState.BoardCards.ToList() : null);
                PotOdds = handState.PotOdds;
                // The first call creates one seat view model per seat state, in the same order.
                // Later calls reuse them by position, so no later state may hold more seats than
                // the first one.
                if (Seats == null)
                {
                    Seats = handState.Seats.Select((ReplayerSeatState ss) => new ReplayerSeatViewModel(ss, ReplayerProfile, TableSize, this)).ToList();
                }
                else
                {
                    for (int i = 0; i < handState.Seats.Count; i++)
                    {
                        Seats[i].SetState(handState.Seats[i]);
                        if (animated)
                        {
                            // Compares the StateIndex of the state still at CurrentHandStateIndex
                            // with the new one. For example, old 3 and new 4 plays the forward
                            // animation, and old 4 and new 3 plays the backward one. Jumps pass
                            // animated as false and skip this entirely.
                            if (HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex)
                            {
                                Seats[i].AnimateStateSwitchToNext(HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                            }
                            else
                            {
                                Seats[i].AnimateStateSwitchToPrevious(HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                            }
                        }
                    }
                }
                var hsevt = HandStateChanged;
                if (hsevt != null)
                {
                    // The arguments are the state being left (null when the index is out of
                    // range), the new state, and true when moving forward.
                    hsevt(this, new ReplayerHandStateChangedEventArgs((CurrentHandStateIndex >= 0 && CurrentHandStateIndex < HandStates.Count) ? HandStates[CurrentHandStateIndex] : null, handState, HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex));
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so a failure part-way leaves the earlier
                // properties showing the new state and the rest still showing the old one.
                Common.LogSessions.Main.LogException("in ReplayerHandViewModel.SetHandState", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAnimationsToNextState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                if (newHandState != null && prevHandState != null)
                {
                    // Streets values are compared by order, so this holds only when a step crosses
                    // into a later street, such as the last preflop action followed by the first
                    // flop state.
                    if (newHandState.Street > prevHandState.Street)
                    {
                        // In OnNextAction this runs after SetHandState, so each seat is reset to
                        // the bet it made on the street just finished, looked up by nickname,
                        // before its chips are animated into the pot at PotChipsStartPoint.
                        // BetAmount follows the BB setting, but ChipsAmount always uses the money
                        // amount, which keeps the chip graphics consistent with the pot heaps.
                        Seats?.NotNull().ForEach(delegate (ReplayerSeatViewModel x)
                        {
                            if (ConfigReplayer.I.ShowBbsInsteadOfAmounts)
                            {
                                x.BetAmount = (prevHandState.GetSeatState(x.Nickname).BetAmountInBB).Rounded();
                            }
                            else
                            {
                                x.BetAmount = (prevHandState.GetSeatState(x.Nickname).BetAmount).Rounded();
                            }
                            x.ChipsAmount = prevHandState.GetSeatState(x.Nickname).BetAmount.Rounded();
                            x.RaiseChipsToPotAnimated(PotChipsStartPoint);
                        });
                        var streetCardsAnimatedEvt = this.StreetCardsAnimated;
                        if (streetCardsAnimatedEvt != null)
                        {
                            streetCardsAnimatedEvt(newHandState.Street);
                        }
                    }
                }
                if (newHandState != null)
                {
                    // At the end of the hand the pot text and chip heaps are cleared, overriding
                    // the values SetHandState has just applied for that final state.
                    if (newHandState.IsFinalState)
                    {
                        Pot = 0;
                        InitialPot = 0;
                        PotChipHeaps = null;
                    }
                }
            }
            catch (Exception e)
            {
                Common.LogSessions.Replayer.LogException("in Replayer.AddAnimationsToNextState", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAnimationsToPreviosState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                // prevHandState is the state being left, which lies later in the hand. Going from
                // the flop back to preflop restores the three flop cards, so they are still on the
                // board while StreetCardsBackAnimated(Flop) animates them away. newHandState is
                // used without a null check.
                if (prevHandState != null && newHandState.Street < prevHandState.Street)
                {
                    BoardCards = prevHandState.BoardCards.ToList();
                    var streetCardsBackAnimatedEvt = this.StreetCardsBackAnimated;
                    if (streetCardsBackAnimatedEvt != null)
                    {
                        streetCardsBackAnimatedEvt(prevHandState.Street);
                    }
                }
            }
            catch (Exception e)
            {
                Common.LogSessions.Replayer.LogException("in Replayer.AddAnimationsToPreviosState", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnReplayerSizeChanged()
        {
            // The size is read once, so the seats and every derived value below use the same
            // dimensions.
            var size = ReplayerSize;
            // Seats are arranged even before a profile is known, and null entries are skipped; the
            // seat list itself may still be null.
            Seats?.ForEach(x => x?.Arrange(size, ReplayerProfile, TableSize));
            if (this.ReplayerProfile != null)
            {
                // Profile values are fractions of the replayer size; a BoardCardWidth of 0.05 at a
                // width of 800 gives 40. Points are scaled by both the width and the height.
                BoardCardWidth = ReplayerProfile.BoardCardWidth * size.Width;
                BoardCardsStartPoint = ReplayerProfile.BoardTopLeftCorner.Scale(size.Width, size.Height);
                PotStartPoint = ReplayerProfile.PotTopLeftCorner.Scale(size.Width, size.Height);
                PotChipsStartPoint = ReplayerProfile.PotChipsStartPoint.Scale(size.Width, size.Height);
                ChipWidth = size.Width * ReplayerProfile.ChipWidth;
                ColorMarkerWidth = size.Width * ReplayerProfile.ColorMarkerWidth;
            }
        }


        public Streets CurrentStreet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentHandState.Street; }
        }

        public bool IsNextActionAvailable
        {
            // With 5 states this is true at indices 0 through 3 and false at index 4.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentHandStateIndex < HandStates.Count - 1; }
        }

        public bool IsPreviousActionAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentHandStateIndex > 0; }
        }

        public Streets LastStreet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Hand.LastStreet; }
        }

        Action stateUpdated;

        public event Action StateUpdated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Lock-free subscribe: the new delegate chain is combined from a snapshot and
                // swapped in only if the field still holds that snapshot. Otherwise the loop
                // retries, so concurrent subscriptions are not lost.
                Action action, a;
                action = stateUpdated;
                do
                {
                    a = action;
                    Action value2 = (Action)Delegate.Combine(a, value);
                    action = Interlocked.CompareExchange(ref stateUpdated, value2, a);
                }
                while (action != a);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // Same compare-and-swap loop as add: it retries until the removal is applied to
                // the current chain rather than to an outdated copy.
                Action action;
                Action action1 = stateUpdated;
                while (true)
                {
                    action = action1;
                    var a = (Action)Delegate.Remove(action, value);
                    action1 = Interlocked.CompareExchange(ref stateUpdated, a, action);
                    if (action1 == action)
                    {
                        break;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnNextAction()
        {
            // Precondition: IsNextActionAvailable must be true. At the last state the next line
            // indexes past the end and throws, with nothing in this method catching it.
            ReplayerHandState oldHandState = CurrentHandState;
            ReplayerHandState newHandState = HandStates[CurrentHandStateIndex + 1];
            // This order matters: SetHandState needs the old index to choose the forward
            // animation, the street animations override values it set, and the index moves last so
            // StateUpdated reports the finished state.
            SetHandState(newHandState, true);
            AddAnimationsToNextState(oldHandState, newHandState);
            CurrentHandStateIndex++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPreviousAction()
        {
            // Precondition: IsPreviousActionAvailable must be true. At index 0 this throws before
            // anything changes.
            ReplayerHandState newHandState = HandStates[CurrentHandStateIndex - 1];
            SetHandState(newHandState, true);
            // HandStates[CurrentHandStateIndex] is still the state being left, because the index
            // is decremented only on the next line.
            AddAnimationsToPreviosState(HandStates[CurrentHandStateIndex], newHandState);
            CurrentHandStateIndex--;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSwitchStreet(Streets street)
        {
            // Takes the first state of the requested street, so a jump always lands on that
            // street's first action. If the hand never reached the street, nothing changes. The
            // jump is not animated and raises no street-card events.
            ReplayerHandState nextHandState = HandStates.FirstOrDefault(x => x.Street == street);
            if (nextHandState != null)
            {
                SetHandState(nextHandState, false);
                CurrentHandStateIndex = HandStates.IndexOf(nextHandState);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSkipToEnd()
        {
            // Applies the final state without animation, so the pot clearing done by
            // AddAnimationsToNextState does not run here.
            SetHandState(HandStates.Last(), false);
            CurrentHandStateIndex = HandStates.Count - 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnReset()
        {
            // Restores the first state without animation; the seat view models are reused rather
            // than recreated.
            SetHandState(HandStates[0], false);
            CurrentHandStateIndex = 0;
        }
    }
}
