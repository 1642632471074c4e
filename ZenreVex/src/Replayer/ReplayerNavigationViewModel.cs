/*
 * Backs the replayer's navigation buttons. Each command forwards to one of two observers. The
 * hand-list observer is fixed at construction, while the hand observer and the hand state provider
 * are handed in later and can be swapped. Whether a command is enabled is read from the state
 * providers. Each StateUpdated from the hand provider refreshes the shown street and makes the
 * commands re-check. Playing runs a timer that steps forward once per tick and stops itself when
 * no step is left.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The replayer's buttons: a step back or forward, to a street, to the start or the end, the
    /// previous or next hand of the list, and playing the hand a step a second.
    /// </summary>
    public class ReplayerNavigationViewModel : ObservableObject
    {
        private static readonly TimeSpan PlayStepInterval = TimeSpan.FromSeconds(1);

        private readonly IReplayerHandListNavigationObserver handListObserver;
        private readonly IReplayerHandListNavigationStateProvider handListStateProvider;
        /// <summary>
        /// A DispatcherTimer ticks on the dispatcher it was created on, so each play step runs on
        /// that thread.
        /// </summary>
        private readonly DispatcherTimer playTimer;
        private IReplayerHandNavigationObserver handObserver;
        private IReplayerHandNavigationStateProvider handStateProvider;
        private bool isPlaying;

        /// <summary>
        /// Without a hand list (nulls) there is no previous or next hand.
        /// </summary>
        public ReplayerNavigationViewModel(IReplayerHandListNavigationObserver handListObserver, IReplayerHandListNavigationStateProvider handListStateProvider)
        {
            this.handListObserver = handListObserver;
            this.handListStateProvider = handListStateProvider;
            playTimer = new DispatcherTimer { Interval = PlayStepInterval };
            playTimer.Tick += (s, e) => OnPlayStep();

            NextActionCommand = new RelayCommand(() => handObserver.OnNextAction(), () => handStateProvider?.IsNextActionAvailable == true);
            PreviousActionCommand = new RelayCommand(() => handObserver.OnPreviousAction(), () => handStateProvider?.IsPreviousActionAvailable == true);
            // Reset and skip to end use the same checks as one step back or forward: at the first
            // state there is nothing to reset, and at the last there is nothing to skip.
            ResetCommand = new RelayCommand(() => handObserver.OnReset(), () => handStateProvider?.IsPreviousActionAvailable == true);
            SkipToEndCommand = new RelayCommand(() => handObserver.OnSkipToEnd(), () => handStateProvider?.IsNextActionAvailable == true);
            // A street is enabled when its enum value is at or below the provider's LastStreet.
            SwitchStreetCommand = new RelayCommand<Streets?>(x => handObserver.OnSwitchStreet(x.Value), x => x != null && handStateProvider != null && x.Value <= handStateProvider.LastStreet);
            NextHandCommand = new RelayCommand(() => handListObserver.OnNextHand(), () => handListStateProvider?.IsNextHandAvailable == true);
            PreviousHandCommand = new RelayCommand(() => handListObserver.OnPreviousHand(), () => handListStateProvider?.IsPreviousHandAvailable == true);
            // One command toggles between playing and stopping. Its CanExecute stays true while
            // playing, so a running play can always be stopped.
            PlayCommand = new RelayCommand(() =>
            {
                if (IsPlaying)
                {
                    OnStop();
                    return;
                }

                IsPlaying = true;
                playTimer.Start();
            }, () => IsPlaying || handStateProvider?.IsNextActionAvailable == true);
        }

        public ICommand NextActionCommand { get; }

        public ICommand PreviousActionCommand { get; }

        public ICommand ResetCommand { get; }

        public ICommand SkipToEndCommand { get; }

        /// <summary>
        /// Its parameter is the street; streets the hand did not reach are disabled.
        /// </summary>
        public ICommand SwitchStreetCommand { get; }

        public ICommand NextHandCommand { get; }

        public ICommand PreviousHandCommand { get; }

        /// <summary>
        /// Starts playing, or stops it while playing.
        /// </summary>
        public ICommand PlayCommand { get; }

        public bool IsPlaying
        {
            get { return isPlaying; }
            private set
            {
                isPlaying = value;
                RaisePropertyChanged(nameof(IsPlaying));
            }
        }

        public Streets? CurrentStreet => handStateProvider?.CurrentStreet;

        /// <summary>
        /// Returns this so that it can be chained with OnHandNavigationStateProviderChanged.
        /// </summary>
        public ReplayerNavigationViewModel OnHandNavigationObserverChanged(IReplayerHandNavigationObserver observer)
        {
            handObserver = observer;
            return this;
        }

        public ReplayerNavigationViewModel OnHandNavigationStateProviderChanged(IReplayerHandNavigationStateProvider stateProvider)
        {
            // The old provider is unsubscribed first, so that its updates no longer reach this
            // model after a switch.
            if (handStateProvider != null)
                handStateProvider.StateUpdated -= OnStateUpdated;
            handStateProvider = stateProvider;
            if (handStateProvider != null)
                handStateProvider.StateUpdated += OnStateUpdated;
            // Refreshes right away so that the street and the buttons match the new provider, or a
            // null one.
            OnStateUpdated();
            return this;
        }

        public void OnStop()
        {
            playTimer.Stop();
            IsPlaying = false;
        }

        private void OnPlayStep()
        {
            if (handStateProvider?.IsNextActionAvailable == true)
                handObserver.OnNextAction();
            // Checked again after the step, so playing stops on the tick that reaches the last
            // state and not one tick later. It also stops when the provider is gone.
            if (handStateProvider?.IsNextActionAvailable != true)
                OnStop();
        }

        private void OnStateUpdated()
        {
            RaisePropertyChanged(nameof(CurrentStreet));
            // Raises CommandManager.RequerySuggested, so that commands listening to it re-check
            // whether they can run after the state moves.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
