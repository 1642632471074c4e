/*
 * Backs a hand replayer window: the constructor builds a hand list, navigation and the first hand
 * view model from ReplayerViewProps, and every later hand shown goes through the CurrentHand
 * setter. That setter pushes the hand to navigation, raises CurrentHandChanged, rebuilds the title
 * and logs the hand history. Hand view models are cached per Hand, so returning to a hand reuses
 * its instance and state. Toggling card visibility or switching profile saves the choice to
 * config, then drops the cached entry and builds a fresh view model. A custom hand history can be
 * loaded from a dialog and shown outside the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Replayer
{
    public class ReplayerViewModel : ObservableObject
    {
        private readonly ReplayerViewProps _replayerViewProps;

        /// <summary>
        /// Shows props.Hand with the hands of props.Hands in the list, the cards shown as
        /// ConfigReplayer says; the small replayer has no navigation and no list.
        /// </summary>
        public ReplayerViewModel(ReplayerViewProps replayerViewProps)
        {
            _replayerViewProps = replayerViewProps;
            Hands = replayerViewProps.Hands;
            _showHerosCards = ConfigReplayer.I.ShowHerosCards;
            _showOpponentsCards = ConfigReplayer.I.ShowOpponentsCards;
            AvailableProfiles = ReplayerProfile.GetAvailableProfiles();
            SwitchProfileCommand = new RelayCommand<ReplayerProfile>(SwitchProfile, CanSwitchProfile);

            // With no hand list in the props, HandList stays null, so ShowHandList is false and
            // navigation gets null list arguments.
            if (Hands != null)
            {
                HandList = new ReplayerHandListViewModel(Hands, replayerViewProps.Hand, replayerViewProps.NicknameOnPrefferedSeat);
                HandList.HandChanged += OnReplayerHandChanged;
            }

            ShowNavigation = !replayerViewProps.Options.IsMini;
            ShowHandList = !replayerViewProps.Options.IsMini && HandList != null;
            // Navigation must exist before CurrentHand is set on the next line, or the setter
            // would skip wiring the first hand into navigation.
            Navigation = new ReplayerNavigationViewModel(HandList, HandList);
            CurrentHand = GetHandViewModel(replayerViewProps.Hand, replayerViewProps.NicknameOnPrefferedSeat);
            CurrentReplayerProfile = CurrentHand.ReplayerProfile;
        }

        public List<HandIdViewProps> Hands;

        public event Action<ReplayerHandViewModel> CurrentHandChanged;

        public List<ReplayerProfile> AvailableProfiles { get; set; }
        public bool ShowNavigation { get; set; }

        public bool ShowHandList { get; set; }

        public ReplayerNavigationViewModel Navigation
        {
            get => _navigation;
            set
            {
                _navigation = value;
                RaisePropertyChanged(nameof(Navigation));
            }
        }

        public ReplayerHandListViewModel HandList
        {
            get => _handList;
            set
            {
                _handList = value;
                RaisePropertyChanged(nameof(HandList));
            }
        }

        public ReplayerHandViewModel CurrentHand
        {
            get => _currentHand;
            set
            {
                // This is a reference comparison, so reassigning the same cached instance does
                // nothing: no event, title or log.
                if (_currentHand != value)
                {
                    _currentHand = value;

                    if (Navigation != null)
                    {
                        Navigation
                            .OnHandNavigationObserverChanged(value)
                            .OnHandNavigationStateProviderChanged(value);
                    }

                    CurrentHandChanged?.Invoke(value);

                    // Builds "SB/BB[/straddle][ - table] - date"; for example, a hand with no
                    // straddle and an empty table name gives "SB/BB - date", because the null
                    // interpolations render as nothing.
                    Title = $"{value.Hand.SBAmount.RoundDeviation()}/{value.Hand.BBAmount.RoundDeviation()}{(value.Hand.HasStraddle ? $"/{value.Hand.Straddle.RoundDeviation()}" : null)}{(string.IsNullOrWhiteSpace(value.Hand.TableName) ? null : " - " + value.Hand.TableName)} - {value.Hand.DatePlayed}";

                    if (!string.IsNullOrWhiteSpace(value.NicknameOnPrefferedSeat))
                        Title += " - " + value.NicknameOnPrefferedSeat;

                    RaisePropertyChanged(nameof(CurrentHand));

                    LogSessions.Replayer.LogMessage($"CurrentHand changed. CurrentHand=\n{CurrentHand?.Hand?.HH}");

                    if (_currentHand == null)
                        LogSessions.Replayer.LogError("CurrentHand becomes null");
                }
            }
        }

        public bool ShowHerosCards
        {
            get => _showHerosCards;
            set
            {
                if (_showHerosCards != value)
                {
                    _showHerosCards = value;
                    ConfigReplayer.I.ShowHerosCards = value;
                    ConfigReplayer.I.Save();

                    RebuildPreservingHandState();

                    RaisePropertyChanged(nameof(ShowHerosCards));
                }
            }
        }

        public bool ShowOpponentsCards
        {
            get => _showOpponentsCards;
            set
            {
                if (_showOpponentsCards != value)
                {
                    _showOpponentsCards = value;
                    ConfigReplayer.I.ShowOpponentsCards = value;
                    ConfigReplayer.I.Save();

                    RebuildPreservingHandState();

                    RaisePropertyChanged(nameof(ShowOpponentsCards));
                }
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        public ReplayerProfile CurrentReplayerProfile { get; set; }

        public RelayCommand<ReplayerProfile> SwitchProfileCommand { get; set; }

        /// <summary>
        /// The expression body creates a new RelayCommand on each read.
        /// </summary>
        public ICommand SetHandCommand => new RelayCommand(
            () =>
            {
                var hh = new DialogService().ShowDialog<string>(
                    new HandHistoryDialogViewModel() { HandHistory = ConfigPopupHudEditor.I.PreviewedHandHistory },
                    new OkCancelDialogView(new HandHistoryDialogView()),
                    null);

                // A blank dialog result is still saved below, which clears the stored preview
                // without changing the hand.
                if (!string.IsNullOrWhiteSpace(hh))
                {
                    LogSessions.Replayer.LogMessage("Switching to CUSTOM HH \n" + hh);

                    var hand = Hand.FromHandHistory(hh);
                    // A history that does not parse leaves the current hand and the saved preview
                    // untouched.
                    if (hand == null)
                        return;

                    Hands = null;
                    // This view model is built directly, not through the cache, so it is not
                    // reused later.
                    CurrentHand = new ReplayerHandViewModel(hand, hand.HeroPlayerByConfig?.Nickname, _replayerViewProps.Options.IsMini);

                    ConfigPopupHudEditor.I.PreviewedHandHistory = hh;
                    ConfigPopupHudEditor.I.Save();

                }
                else
                {
                    ConfigPopupHudEditor.I.PreviewedHandHistory = hh;
                    ConfigPopupHudEditor.I.Save();
                    return;
                }
            });

        private void SwitchProfile(ReplayerProfile profile)
        {
            // CanSwitchProfile disables the command for the active profile; this check also covers
            // direct calls.
            if (profile == CurrentReplayerProfile)
                return;

            LogSessions.UserActions.LogMessage("Replayer: Switch profile. profile.RootDir = " + profile.RootDir);
            CurrentReplayerProfile = profile;

            // Saves the profile's RootDir against this hand's room, replacing any earlier entry
            // for that room.
            ConfigReplayer.I.ReplayersForRooms.AddOrSet(CurrentHand.Hand.Room, profile.RootDir);
            ConfigReplayer.I.Save();

            // The cached view model is discarded so that a fresh one is built for the hand after
            // the profile change.
            CurrentHand = GetHandViewModelRecached(CurrentHand.Hand, CurrentHand.NicknameOnPrefferedSeat);
        }

        public void OnReplayerClosed()
        {
            // Stops navigation; the window calls this on both closing and closed, so it can run
            // twice.
            Navigation?.OnStop();
        }

        private void RebuildPreservingHandState()
        {
            if (CurrentHand != null)
            {
                // The index is read before the rebuild, because CurrentHand is replaced by a new
                // instance below.
                var stateIndex = CurrentHand.CurrentHandStateIndex;

                /// Re-deal cards and reapply current state
                Navigation?.OnStop();
                CurrentHand = GetHandViewModelRecached(CurrentHand.Hand, CurrentHand.NicknameOnPrefferedSeat);

                // The state at the saved index is reapplied, and then the index is restored, so
                // the viewer stays on the same step after the cards are re-dealt.
                CurrentHand.SetHandState(CurrentHand.HandStates[stateIndex], false);
                CurrentHand.CurrentHandStateIndex = stateIndex;

                // Lets the rebuilt hand lay itself out again for the current replayer size.
                CurrentHand.OnReplayerSizeChanged();
            }
        }

        private void OnReplayerHandChanged(ReplayerHandListItem handListItem)
        {
            // The list item's focused player, or null if there is none, becomes the nickname for
            // the preferred seat; the cache may return an existing view model for this hand.
            CurrentHand = GetHandViewModel(handListItem.Hand, handListItem.FocusedPlayer?.Nickname);
        }

        /// <summary>
        /// Keyed by Hand, so every hand keeps one view model and its replay position until it is
        /// rebuilt.
        /// </summary>
        private readonly Dictionary<Hand, ReplayerHandViewModel> _handViewModelsCache = new Dictionary<Hand, ReplayerHandViewModel>();
        public ReplayerHandViewModel GetHandViewModelRecached(Hand hand, string playerOnPreferredSeat)
        {
            // Removing the entry first makes GetHandViewModel construct and cache a new view model
            // with the current settings.
            _handViewModelsCache.RemoveIfExists(hand);

            return GetHandViewModel(hand, playerOnPreferredSeat);
        }

        public ReplayerHandViewModel GetHandViewModel(Hand hand, string playerOnPreferredSeat)
        {
            // On a cache hit, playerOnPreferredSeat is ignored, and the view model keeps the
            // nickname it was first built with.
            if (_handViewModelsCache.ContainsKey(hand))
                return _handViewModelsCache[hand];

            var replayerHandViewModel = new ReplayerHandViewModel(hand, playerOnPreferredSeat, _replayerViewProps.Options.IsMini);

            _handViewModelsCache.Add(hand, replayerHandViewModel);

            return replayerHandViewModel;
        }

        private bool CanSwitchProfile(ReplayerProfile arg)
        {
            return arg != CurrentReplayerProfile;
        }

        private ReplayerNavigationViewModel _navigation;
        private ReplayerHandListViewModel _handList;
        private ReplayerHandViewModel _currentHand;
        private bool _showHerosCards;
        private bool _showOpponentsCards;
        private string _title;
    }
}
