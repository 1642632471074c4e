/*
 * Keeps a table HUD in step with the hand replayer. When the replayer moves to another hand, the
 * HUD is rebuilt for that hand's start, and each later step of the current hand rebuilds the hand
 * up to its last shown action and updates the HUD. Both paths turn a Hand into HudData via
 * HandHelper and HudDataHelper, stamp it with the replayer table name and window handle, and pass
 * it to the one TableHudManager the controller creates. Handlers are attached to one
 * ReplayerHandViewModel at a time and move when the current hand changes, and every handler's work
 * runs under LockObject.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Hud.Entities;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;
using System.Threading.Tasks;
using Common;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Drives a table HUD from replayer events; every entry point locks LockObject, which the
    /// constructor makes.
    /// </summary>
    public class ReplayerHudController : IDisposable
    {
        public IRegHelper IRegHelper;
        public IProfileForGametypeProvider ProfileForGametypeProvider;
        public IActionHitsStatRanges ActionHitsStatRanges;

        private readonly IntPtr _tableHwnd;
        private readonly SessionAdvanced _session;
        private readonly TableHudManager _tableHudManager;
        private readonly string _name;

        private ReplayerHandViewModel _currentReplayerHandViewModel;

        public ReplayerViewModel ReplayerViewModel { get; set; }


        public object LockObject;
        public HudProfile HudProfile;

        public bool IsEditorsPreview;

        /// <summary>
        /// The HUD of the replayer's table window follows the hand the replayer shows and each
        /// step of it; a null hudProfile shows the profile of the hand's game type.
        /// </summary>
        public ReplayerHudController(IntPtr tableHwnd, ReplayerViewModel replayerViewModel, HudProfile hudProfile)
        {
            _tableHwnd = tableHwnd;
            _session = LogSessions.GetTableSession(tableHwnd);
            _name = "Replayer";
            // The manager's room is taken from the hand that is current at construction and is not
            // changed when later hands arrive.
            _tableHudManager = new TableHudManager(tableHwnd, replayerViewModel.CurrentHand.Hand.Room, true);
            LockObject = new object();
            ReplayerViewModel = replayerViewModel;
            HudProfile = hudProfile;
            _currentReplayerHandViewModel = replayerViewModel.CurrentHand;
            // Only the hand view model current at this point is subscribed; OnReplayerHandChanged
            // moves this subscription to each new view model.
            _currentReplayerHandViewModel.HandStateChanged += OnReplayerHandHandStateChanged;
            // The constructor creates no HUD; the HUD appears once OnHandStarted runs, either
            // called from outside or through a hand change.
            replayerViewModel.CurrentHandChanged += OnReplayerHandChanged;
        }

        /// <summary>
        /// Builds HUD data for the hand in its initial state, with the player found by the
        /// preferred-seat nickname, or by the hero name when the nickname is null.
        /// </summary>
        public void OnHandStarted(Hand hand, string nicknameOnPrefferedSeat)
        {
            lock (LockObject)
            {
                LogSessions.Replayer.EnterMethod($"{nameof(ReplayerHudController)}.{nameof(OnHandStarted)}, gameNumber = {hand.GameNumber}, {nameof(nicknameOnPrefferedSeat)}={nicknameOnPrefferedSeat}");
                try
                {
                    hand = HandHelper.GetHandInInitialStateProcessed(hand, null);

                    hand.TableName = _name;

                    hand.TableHwnd = _tableHwnd;
                    hand.IsDynamic = true;

                    HudData hudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.Replayer, hand.FindPlayer(nicknameOnPrefferedSeat ?? hand.Heroname), _session, null, HudProfile, ReplayerViewModel);

                    if (hudData != null)
                    {
                        hudData.IsEditorsPreview = IsEditorsPreview;
                        hudData.TableHudManager = _tableHudManager;

                        // The first hand creates the HUD and later hands update it. Both run on a
                        // worker task, so the HUD work may happen outside the lock and finish
                        // after this method returns, using the hudData captured here.
                        if (!_tableHudManager.IsHudCreated)
                            Task.Factory.StartNew(() => _tableHudManager.CreateHud(hudData));
                        else
                            Task.Factory.StartNew(() => _tableHudManager.UpdateHudForNewHand(hudData));

                        _session.LogInt($"hudData.HudProfile.DisplayFiltersProxies.Count", hudData.HudPopupProxy.DisplayFiltersProxies != null ? hudData.HudPopupProxy.DisplayFiltersProxies.Count : 0);
                    }
                    else
                        _session.LogErrorUnqiue("HudData is null");

                }
                catch (Exception ex)
                {
                    // Failures are logged, not rethrown, so OnReplayerHandChanged still moves its
                    // subscription after a failed start.
                    _session.LogExceptionUnique(
                        $"{nameof(ReplayerHudController)}.{nameof(OnHandStarted)}", ex);
                }
                LogSessions.Replayer.LeaveMethod($"{nameof(ReplayerHudController)}.{nameof(OnHandStarted)}");
            }
        }

        /// <summary>
        /// Rebuilds the hand as of lastAction on lastStreet, or its initial state when lastAction
        /// is null, and updates the existing HUD synchronously on the calling thread.
        /// </summary>
        public void OnHandStateChanged(Hand hand, ActionInHand lastAction, Streets lastStreet, string nicknameOnPrefferedSeat = null)
        {
            lock (LockObject)
            {
                LogSessions.Replayer.EnterMethod($"{nameof(OnHandStateChanged)}, {nameof(lastAction)}={lastAction}, {nameof(lastStreet)} = {lastStreet}");
                try
                {
                    if (_currentReplayerHandViewModel == null)
                    {
                        throw new InvalidOperationException($"{nameof(OnHandStateChanged)} called but _currentReplayerHandViewModel is null");
                    }

                    // The hand must be the very instance held by the current hand view model; a
                    // different object, even for the same game, throws, and the exception is only
                    // logged.
                    if (!ReferenceEquals(_currentReplayerHandViewModel.Hand, hand))
                    {
                        throw new InvalidOperationException($"{nameof(OnHandStateChanged)} called before {nameof(OnHandStarted)} called for the given hand");
                    }

                    // The action's position in GetAllActions gives the cut point; for example, if
                    // lastAction is the third action, index 2 is passed.
                    Hand handInState = lastAction != null ? HandHelper.GetPartialHandProcessed(hand, hand.GetAllActions().IndexOf(lastAction), lastStreet, null) :
                        HandHelper.GetHandInInitialStateProcessed(hand, null);

                    handInState.TableName = _name;

                    handInState.TableHwnd = _tableHwnd;
                    handInState.IsDynamic = true;

                    // The preferred-seat player is looked up in the rebuilt hand, with the hero
                    // name from the original hand as the fallback.
                    var hudData = HudDataHelper.GetHudDataOnActionInHand(handInState, HandSources.Replayer, handInState.FindPlayer(nicknameOnPrefferedSeat ?? hand.Heroname), _session, null, HudProfile, ReplayerViewModel);

                    if (hudData != null)
                    {
                        hudData.IsEditorsPreview = IsEditorsPreview;
                        hudData.TableHudManager = _tableHudManager;
                    }

                    _tableHudManager.UpdateHudForHand(hudData);
                }
                catch (Exception ex)
                {
                    _session.LogExceptionUnique(
                        $"in {nameof(ReplayerHudController)}.{nameof(OnHandStateChanged)}", ex);
                }
                LogSessions.Replayer.LeaveMethod(nameof(OnHandStateChanged));
            }
        }

        /// <summary>
        /// Runs when the replayer switches hands. A new hand that is not at its first state is
        /// reset first, then the HUD is started for it, and then the state-change handler moves
        /// from the old view model to the new one.
        /// </summary>
        private void OnReplayerHandChanged(ReplayerHandViewModel replayerHandViewModel)
        {
            lock (LockObject)
            {
                LogSessions.Replayer.EnterMethod($"{nameof(OnReplayerHandChanged)}, .CurrentHandState.IsFirstState = {replayerHandViewModel.CurrentHandState.IsFirstState}, .Hand.GameNumber = {replayerHandViewModel.Hand.GameNumber}");
                try
                {
                    if (!replayerHandViewModel.CurrentHandState.IsFirstState)
                    {
                        replayerHandViewModel.OnReset();
                    }

                    // OnHandStarted locks LockObject again; C# monitors are re-entrant on the same
                    // thread, so this nested lock does not block.
                    OnHandStarted(replayerHandViewModel.Hand, replayerHandViewModel.NicknameOnPrefferedSeat);

                    // Unsubscribing before subscribing keeps one handler per view model, even when
                    // the new view model is the same object as the old one.
                    if (_currentReplayerHandViewModel != null)
                    {
                        _currentReplayerHandViewModel.HandStateChanged -= OnReplayerHandHandStateChanged;
                    }
                    _currentReplayerHandViewModel = replayerHandViewModel;
                    replayerHandViewModel.HandStateChanged += OnReplayerHandHandStateChanged;
                }
                catch (Exception ex)
                {
                    // A failure in the reset skips the start and leaves the old subscription in
                    // place.
                    LogSessions.Replayer.LogExceptionUnique(
                        $"in {nameof(ReplayerHudController)}.OnReplayingHandChanged", ex);
                }
                LogSessions.Replayer.LeaveMethod(nameof(OnReplayerHandChanged));
            }
        }

        private void OnReplayerHandHandStateChanged(ReplayerHandViewModel replayerHandViewModel, ReplayerHandStateChangedEventArgs replayerHandStateChangedEventArgs)
        {
            lock (LockObject)
            {
                // Final states are skipped, so the last step the HUD shows is the one before the
                // final state.
                if (!replayerHandStateChangedEventArgs.NewState.IsFinalState)
                {
                    OnHandStateChanged(replayerHandViewModel.Hand, replayerHandStateChangedEventArgs.NewState.LastActionInHand, replayerHandStateChangedEventArgs.NewState.Street, replayerHandViewModel.NicknameOnPrefferedSeat);
                }
            }
        }

        /// <summary>
        /// Releases the table HUD manager created in the constructor.
        /// </summary>
        public void Dispose()
        {
            _tableHudManager?.Dispose();
        }
    }
}
