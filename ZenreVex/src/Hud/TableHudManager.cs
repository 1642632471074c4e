/*
 * Drives the HUD for one table window, turning live table messages and auto-imported hands into
 * HudData that either creates the HUD once or refreshes it for a new hand or a new action.
 * HandleDynamicMsg parses a message through a HandFromMessageManager kept per SideSoftware, then
 * passes the hand to HandleDynamicHand. Under the _crl lock, that method drops stale, folded,
 * sitting-out or off-turn states and then calls CreateHud, UpdateHudForNewHand or
 * UpdateHudForHand. These methods share CurrentHudData, the HudViewLogical in _hvl and the
 * TableHudViewManager, and run their UI work through DispatcherHelper, waiting until it finishes.
 * Both update methods do nothing until CreateHud has set IsHudCreated; profile and game-type
 * switches rebuild HudData from CurrentHudData, and Dispose stops all later handling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ClientServerCommon;
using ZenreVex.Hud.Entities;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Dynamic;
using ZenreVex.Dynamic.Implementations.Generic;
using ZenreVex.Entities;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using MaterialDalronexDesign;

namespace ZenreVex.Hud
{
    public class TableHudManager : ISwitchProfileDialogObserver, IDisposable
    {
        public IntPtr TableHwnd { get; set; }
        public Rooms Room { get; set; }
        public FrameworkElement HudView;

        /// <summary>
        /// Lock object that serializes hand handling, table-stats-mode changes and the disposed
        /// flag across the threads that call in.
        /// </summary>
        private readonly object _crl = new object();
        private readonly IRegHelper _regHelper;
        private readonly TableDynamicHandsFlow _tableDynamicHandsFlow;
        private readonly TablesPsdCache _tablesPsdCache;
        private bool _isTableClosed;
        /// <summary>
        /// Game number of the last dynamic hand that got through every filter in HandleDynamicHand;
        /// a different number there means a new hand.
        /// </summary>
        private long _lastGameNumber;
        /// <summary>
        /// IndexOnTable of the last non-live message accepted; a live hand resets it to 0.
        /// </summary>
        private int _lastProcessedMessageIndex;
        private bool _isDisposed;
        private HudViewLogical _hvl;

        /// <summary>
        /// Game number of the last auto-imported hand shown, used to ignore imports older than the
        /// HUD's current hand; null until the first import.
        /// </summary>
        long? hudCreatedOnGameNumber;

        private TableHudViewManager _tableHudViewManager;

        public HudData CurrentHudData { get; private set; }

        public bool IsReplayer;
        public bool IsHudCreated;
        public SessionAdvanced Log;

        public Grid RootGrid;
        /// <summary>
        /// Nicknames with table stats mode switched on; each HudData gets its own ToList copy, so
        /// later changes don't alter hands already built.
        /// </summary>
        List<string> _playersInTableStatsMode = new List<string>();
        /// <summary>
        /// Message-to-hand managers created lazily, one per SideSoftware, and locked on this
        /// dictionary itself rather than on _crl.
        /// </summary>
        readonly Dictionary<SideSoftware, HandFromMessageManager> _handFromMessageManagers = new Dictionary<SideSoftware, HandFromMessageManager>();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TableHudManager(IntPtr tableHwnd, Rooms room, bool isReplayer)
        {
            TableHwnd = tableHwnd;
            Room = room;
            IsReplayer = isReplayer;
            // The log session is looked up by window handle; its Name is later replaced by the
            // table name once a hand supplies one.
            Log = ZenreVex.Common.LogSessions.GetTableSession(tableHwnd);
            _regHelper = Workflow.Get<IRegHelper>();
            _tablesPsdCache = Workflow.Get<TablesPsdCache>();
            _tableDynamicHandsFlow = new TableDynamicHandsFlow();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleDynamicMsg(DynamicMessagesSequence msg)
        {
            // Once disposed, incoming messages are dropped before any parsing or logging.
            if (_isDisposed)
                return;

            Log.EnterMethod($"TableHudManager.HandleDynamicMsg {msg.IndexString}");
            var sw = Stopwatch.StartNew();

            ZenreVex.ParseAndProcess.Hand hand = null;
            // If GetHand succeeds but Process throws, hand is still non-null, so the exception is
            // logged and the partly processed hand still goes to HandleDynamicHand below.
            try
            {
                hand = GetHandFromMessageProvider(msg.SideSoftware).GetHand(msg);
                hand.Process(_regHelper);
            }
            catch (Exception e)
            {
                Log.LogException($"Exception in THM.HandleDynamicMsg", e);
            }

            if (hand != null)
            {
                HandleDynamicHand(hand);
            }
            else
            {
                Log.LogError("hand in null in THM.HandleDynamicMsg");
            }

            sw.Stop();
            Log.LeaveMethod($"TableHudManager.HandleDynamicMsg {msg.IndexString} {sw.ElapsedMilliseconds}ms");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleDynamicHand(ZenreVex.ParseAndProcess.Hand hand)
        {
            try
            {
                lock (_crl)
                {
                    // Everything below runs under _crl, so a dynamic hand never interleaves with
                    // an auto-import, a stats-mode switch or Dispose on this table.
                    Log.LogMessage($"Enter THM.HandleDynamicHand.lock for #{hand.DynamicMessage?.IndexOverall}");

                    if (_isDisposed)
                        return;

                    // Non-live hands must carry their source message, because the ordering check
                    // that follows reads its IndexOnTable.
                    if (!hand.IsLive && hand.DynamicMessage == null)
                        throw new ArgumentException("hand.DynamicMessage is null");

                    // Rejects only strictly older messages: with _lastProcessedMessageIndex at 7,
                    // index 5 is skipped while 7 or 8 passes.
                    if (!hand.IsLive && hand.DynamicMessage.IndexOnTable < _lastProcessedMessageIndex)
                    {
                        Log.LogWarning($"Skipping messagesSequence because older sequence has been already processed\r\n" +
                                       $"msg.IndexOnTable={hand.DynamicMessage.IndexOnTable}\r\n" +
                                       $"_lastProcessedMessageIndex={_lastProcessedMessageIndex}\r\n" +
                                       $"{hand.DynamicMessage}");
                        return;
                    }

                    // A live hand stores 0, so the next non-live message passes the ordering check
                    // whatever its index.
                    _lastProcessedMessageIndex = hand.IsLive ? 0 : hand.DynamicMessage?.IndexOnTable ?? 0;

                    // Anonymous tables have departed players removed from the table cache; on
                    // other tables the cache only checks for departures.
                    if (hand.IsAnonimousTable)
                        _tablesPsdCache.RemoveLeavedPlayers(TableHwnd, hand.Players.ToList(player => player.Nickname));
                    else
                        _tablesPsdCache.CheckLeavedPlayers(TableHwnd, hand.Players.ToList(player => player.Nickname));

                    // On Zoom tables, nothing is shown once the configured hero has folded.
                    if (hand.IsZoom && hand.HeroPlayerByConfig != null && hand.HeroPlayerByConfig.IsFolded)
                        return;

                    // After a hero fold has been recorded for this game number, further messages
                    // for the same game are ignored; this check runs before the flow is told about
                    // the new hand.
                    if (_tableDynamicHandsFlow.СurrentGamenumber == hand.GameNumber && _tableDynamicHandsFlow.IsHerosFoldHappened)
                        return;

                    // The flow records only hands that passed the filters above, and
                    // ShouldShowHudOrActionbar later reads its last hand.
                    _tableDynamicHandsFlow.OnDynamicHandReceived(hand);

                    // With this setting on, the HUD changes only when the configured hero is the
                    // next to act: at the start of a hand it must be the first to act, and later
                    // it must be the player after the last action.
                    if (ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction)
                    {
                        if (hand.IsInInitialState && hand.FirstPlayerToAct != hand.HeroPlayerByConfig)
                            return;

                        if (!hand.IsInInitialState)
                        {
                            if (hand.LastAction?.NextPlayerToAct != hand.HeroPlayerByConfig)
                                return; // hero is not about to make a move. update hud only on heros actions
                        }
                    }

                    // Nothing is shown while the hero is sitting out.
                    if (hand.HeroPlayerSitOuted != null)
                        return;

                    HudData hudData = null;

                    // _lastGameNumber is assigned only at the end of this block, so if every early
                    // message of a new game returned above, the first message that gets through is
                    // still treated as a new hand.
                    if (hand.GameNumber != _lastGameNumber)
                    {
                        // An initial or unverified live state is built as hand start; otherwise it
                        // is built from the actions already made, which covers joining a hand
                        // mid-way.
                        hudData = hand.IsInInitialState || hand.IsLiveUnverified
                            ? HudDataHelper.GetHudDataOnHandStart(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList(), null, null)
                            : HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList(), null, null);
                        hudData.TableHudManager = this;

                        // The first accepted hand creates the HUD; later ones rebuild it. If
                        // CreateHud returned without a HUD, the next new game tries again.
                        if (IsHudCreated)
                            UpdateHudForNewHand(hudData);
                        else
                            CreateHud(hudData);
                    }
                    else
                    {
                        // Unverified live states within an already shown game don't trigger action
                        // updates.
                        if (hand.IsLiveUnverified)
                            return;

                        var hudData2 = HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList(), null, null);
                        if (hudData2 != null)
                        {
                            hudData2.TableHudManager = this;
                            UpdateHudForHand(hudData2);
                        }
                    }

                    _lastGameNumber = hand.GameNumber;
                }
            }
            catch (Exception e)
            {
                Log.LogException("in TableHudManager.HandleDynamicHand", e);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnHandAutoImported(ZenreVex.ParseAndProcess.Hand hand)
        {
            Log.EnterMethod("TableHudManager.OnHandAutoImported");

            lock (_crl)
            {
                // The replayer keeps its session name; real tables take the hand's table name once
                // a non-blank one arrives.
                if (Log.Name != hand.TableName && !String.IsNullOrWhiteSpace(hand.TableName) && !IsReplayer)
                {
                    Log.Name = hand.TableName;
                }

                long? GetHudCreatedOnHandNumber = hudCreatedOnGameNumber;
                var gameNumber = hand.GameNumber;
                // A null stored value compares as false, so the first import always proceeds; with
                // 105 stored, an import of hand 103 is skipped, while 105 or later goes on.
                if (GetHudCreatedOnHandNumber > gameNumber)
                {
                    Log.LogMessage($"Skipping updating hud for auto imported hand #{hand.GameNumber} because HUD at this table has been updated for hand with bigger gamenumber #{hudCreatedOnGameNumber}");
                    Log.LeaveMethod("TableHudManager.OnHandAutoImported");
                    return;
                }

                Log.LogMessage($"Entered lock in OnHandAutoImported hand#{hand.GameNumber}");

                // The disposed flag is checked after the staleness check but before any HudData is
                // built.
                if (_isDisposed)
                {
                    Log.LeaveMethod("TableHudManager.OnHandAutoImported");
                    return;
                }

                HudData hudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.AutoImport, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList(), null, null);

                if (hudData == null)
                {
                    Log.LeaveMethod("TableHudManager.OnHandAutoImported");
                    return;
                }

                hudData.TableHudManager = this;

                if (hudData.Hand.IsAnonimousTable)
                    _tablesPsdCache.RemoveLeavedPlayers(TableHwnd, hand.Players.ToList(player => player.Nickname));
                else
                    _tablesPsdCache.CheckLeavedPlayers(TableHwnd, hand.Players.ToList(player => player.Nickname));

                if (IsHudCreated)
                    UpdateHudForNewHand(hudData);
                else
                    CreateHud(hudData);

                // The stored game number is updated only when HudData was built, since a null
                // result returns above.
                hudCreatedOnGameNumber = hand.GameNumber;
            }

            Log.LeaveMethod("TableHudManager.OnHandAutoImported");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleNewShowdownInfo(ShowdownHudInfo info)
        {
            if (info is null)
                throw new ArgumentNullException(nameof(info));

            Log.EnterMethod("TableHudManager.HandleNewShowdownInfo");

            // Before CreateHud has built the logical view, showdown info is ignored entirely.
            if (_hvl != null)
            {
                _hvl.HandleShowdownHudInfoChanged(info);

                // Storing the info on CurrentHudData lets UpdateHudForNewHand carry it over to the
                // next HudData of the same game.
                CurrentHudData.ShowdownHudInfo = info;

                // A redraw is triggered only when the logical view reports that the showdown info
                // changed what it shows.
                if (_hvl.RequiresUpdate)
                    UpdateHudForHand(CurrentHudData);
            }

            Log.LeaveMethod("TableHudManager.HandleNewShowdownInfo");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleTableStatsModeSwitch(string nickname, bool isTableStatsModeActivated)
        {
            lock (_crl)
            {
                // The logical view is updated first, then the list that all later HudData copies
                // are taken from.
                _hvl?.HandleTableStatsModeSwitch(nickname, isTableStatsModeActivated);

                if (isTableStatsModeActivated)
                    _playersInTableStatsMode.AddIfNotContains(nickname);
                else
                    _playersInTableStatsMode.RemoveIfExists(nickname);

                // Reads CurrentHudData, so this method expects CreateHud to have run; the view
                // refresh after the lock reads it again.
                CurrentHudData.PlayersInTableStatsMode = _playersInTableStatsMode.ToList();
            }

            _tableHudViewManager.OnHandUpdate(() => ShouldShowHudOrActionbar(CurrentHudData));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreateHud(HudData hudData)
        {
            // The log session is renamed to the hand's table name before the entry is logged, so
            // the entry appears under that name.
            if (hudData.Hand.TableName != null && hudData.Hand.TableName != Log.Name)
            {
                Log.Name = hudData.Hand.TableName;
            }

            Log.EnterMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
            Log.IncCounter("CreateHud calls");

            try
            {
                // The stakes checks are skipped for the PokerMaster room, while a trial is active,
                // and for replayer hands.
                if (hudData.Hand.Room != Rooms.PokerMaster)
                {
                    if (LicenseProvider.TrialInfoAnswer == null || !LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive)
                    {
                        if (hudData.HandSource != HandSources.Replayer)
                        {
                            ZenreVex.ParseAndProcess.Hand hand = hudData.Hand;
                            var sub = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor);
                            // Without an active, unexpired subscription, fixed limits apply: a
                            // tourney buy-in of 14 gives 1400, above 1300; a limit big blind of 2
                            // gives 200, not above 200, so it is allowed; a no-limit big blind of
                            // 0.5 gives 50, above 25.
                            if (sub == null || !sub.IsActive || sub.DateEnds <= DateTime.Now)
                            {
                                if (hand.IsTourney && hand.TournamentInfo.BuyIn * 100D > 1300D || !hand.IsTourney && hand.IsLimit && hand.BBAmount * 100D > 200D || !hand.IsTourney && !hand.IsLimit && hand.BBAmount * 100.0 > 25.0)
                                {
                                    this.Log.LogWarning("Out of stakes : " + (String.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HHString));
                                    // Returning here leaves IsHudCreated false and _hvl unset, so
                                    // no HUD appears and the next new game at this table goes
                                    // through CreateHud again.
                                    _isTableClosed = true;
                                    return;
                                }
                            }
                            else
                            {
                                // With an active subscription, each game kind is compared with its
                                // own limit from the subscription, after the same multiplication
                                // by 100.
                                if (hand.IsTourney && sub.MaxBuyinInCents < hand.TournamentInfo.BuyIn * 100D)
                                {
                                    this.Log.LogWarning("Out of stakes : " + (String.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HH.GetStrokes().FirstOrDefault()));
                                    _isTableClosed = true;
                                    return;
                                }

                                if (!hand.IsTourney && hand.IsLimit && sub.LimCashMaxBb < hand.BBAmount * 100D)
                                {
                                    this.Log.LogWarning("Out of stakes : " + (String.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HH.GetStrokes().FirstOrDefault()));
                                    _isTableClosed = true;
                                    return;
                                }

                                if (!hand.IsTourney && !hand.IsLimit && sub.NlCashMaxBb < hand.BBAmount * 100D)
                                {
                                    this.Log.LogWarning("Out of stakes : " + (String.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HH.GetStrokes().FirstOrDefault()));
                                    _isTableClosed = true;
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        //trial is active, ignore stakes
                    }
                }

                // If the window's client area can't be read, nothing is created and IsHudCreated
                // stays false, so a later hand retries.
                var tableArea = GetTableWindowArea(hudData);
                if (tableArea is null)
                {
                    return;
                }

                var tableHudArea = HudScaleHelper.GetHudTableArea(tableArea.Value);

                // The logical view, the view manager and CurrentHudData are all set before the UI
                // work starts, because the dispatched creation and later updates read them.
                _hvl = new HudViewLogical(hudData, tableHudArea, this);

                _tableHudViewManager = new TableHudViewManager();

                CurrentHudData = hudData;

                // Wait blocks the caller, which from the hand handlers still holds _crl, until
                // creation ends on the UI thread, so IsHudCreated is final when CreateHud returns.
                ZenreVex.Common.DispatcherHelper.Invoke(() =>
                {
                    try
                    {
                        _tableHudViewManager.Create(_hvl, hudData, Log);
                        IsHudCreated = true;
                    }
                    catch (Exception e)
                    {
                        // A creation failure is logged as a warning and leaves IsHudCreated false
                        // instead of throwing, so the next new hand calls CreateHud again.
                        Log.LogExceptionUnique("Failed to create HDD in  _tableHudViewManager.Create", e, null, Gurock.SmartInspect.Level.Warning);
                        IsHudCreated = false;
                    }
                }).Wait();
            }
            finally
            {
                Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateHudForNewHand(HudData hudData)
        {
            Log.IncCounter("UpdateHudForNewHand calls");

            // Until CreateHud has succeeded there is no view manager to update.
            if (!IsHudCreated)
                return;

            var tableArea = GetTableWindowArea(hudData);
            if (tableArea == null)
                return;

            var tableHudArea = HudScaleHelper.GetHudTableArea(tableArea.Value);

            // Showdown info is kept only if the previous HudData was a dynamic hand whose game
            // number matches the info's hand: current game 500 with info for hand 500 is copied,
            // info for 499 is dropped.
            if (CurrentHudData.ShowdownHudInfo != null &&
                CurrentHudData.Hand.GameNumber == CurrentHudData.ShowdownHudInfo.Hand.GameNumber && 
                CurrentHudData.Hand.IsDynamic)
            {
                hudData.ShowdownHudInfo = CurrentHudData.ShowdownHudInfo;
            }

            CurrentHudData = hudData;

            // A new hand gets a fresh logical view sized to the current window, unlike
            // UpdateHudForHand, which updates the existing one.
            _hvl = new HudViewLogical(hudData, tableHudArea, this);

            ZenreVex.Common.DispatcherHelper.Invoke(() =>
            {
                // Visibility is passed as a callback, so the view manager evaluates it when it
                // needs it rather than receiving a fixed value.
                _tableHudViewManager.OnNewHandReceived(_hvl, hudData, () => ShouldShowHudOrActionbar(hudData));
            }).Wait();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateHudForHand(HudData hudData)
        {
            Log.IncCounter("UpdateHudForHand calls");

            if (!IsHudCreated)
                return;

            // Within the same hand, the existing logical view is updated in place before
            // CurrentHudData is replaced.
            _hvl.Update(hudData);
            CurrentHudData = hudData;

            ZenreVex.Common.DispatcherHelper.Invoke(() =>
            {
                _tableHudViewManager.OnHandUpdate(() => ShouldShowHudOrActionbar(hudData));
            }).Wait();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ShouldShowHudOrActionbar(HudData hudData)
        {
            var lastHand = _tableDynamicHandsFlow.GetLastHand();
            // With hero-only updates on, a dynamic hand is hidden when its last action is not a
            // hero fold and the flow's last hand has a different game number; a null last hand
            // counts as different.
            if (ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction && (hudData.Hand.IsDynamic && !hudData.Hand.IsLastActionHerosFold() && lastHand?.GameNumber != hudData.Hand.GameNumber))
                return false;

            // Otherwise the HUD is shown for every source except the replayer.
            return hudData.HandSource != HandSources.Replayer;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HandFromMessageManager GetHandFromMessageProvider(SideSoftware sideSoftware)
        {
            // A lock on the dictionary is needed because HandleDynamicMsg calls this outside _crl,
            // possibly from several threads.
            lock (_handFromMessageManagers)
            {
                if (_handFromMessageManagers.ContainsKey(sideSoftware))
                    return _handFromMessageManagers[sideSoftware];
                else
                {
                    // Each new manager is built from room-specific hero-name, table-title and
                    // title-verification helpers, and is reused for all later messages from the
                    // same SideSoftware.
                    var hmm = new HandFromMessageManager(Room, sideSoftware, HeronameProviderFactory.GetHeronameProvider(Room), TableTitleDataHelperFactory.GeTableTitleDataHelper(Room), VerifyTableTitleFactory.GetVerifyTableTitle(Room));
                    _handFromMessageManagers.Add(sideSoftware, hmm);
                    return hmm;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Windows.Rect? GetTableWindowArea(HudData hudData)
        {
            // Uses the handle carried by hudData and its hand source, while GetTableClientArea
            // uses this manager's TableHwnd and IsReplayer.
            var clientArea = WinApiHelper.GetClientArea(hudData.TableHwnd);
            if (!clientArea.HasValue)
            {
                ZenreVex.Common.LogSessions.GetSession(hudData.Hand.TableName ?? "UnknownTableName")
                    .LogWarning("Can't show hud for table because WinApiHelper.GetWindowArea returned null in TableHudController.CreateHud");
                return null;
            }

            if (hudData.HandSource == HandSources.Replayer)
            {
                // For the replayer, the window shadow margin is subtracted and the top is extended
                // by -30 before the replayer's own size is applied.
                clientArea = clientArea.Value
                    .SubsctractMargin(MaterialWindow.ShadowMarginShift)
                    .ExtentTop(-30);

                var replayerHand = hudData.ReplayerViewModel?.CurrentHand;
                if (replayerHand == null)
                    return clientArea;

                // Keeps the adjusted left and top but takes width and height from the replayer's
                // current hand.
                clientArea = new System.Windows.Rect(clientArea.Value.Left, clientArea.Value.Top, replayerHand.ReplayerSize.Width, replayerHand.ReplayerSize.Height);
            }

            return clientArea;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Windows.Rect? GetTableClientArea()
        {
            var tableHwnd = WinApiHelper.GetClientArea(TableHwnd);
            if (!tableHwnd.HasValue)
                return null;

            if (!IsReplayer)
            {
                return tableHwnd.Value;
            }
            else
            {
                // Replayer windows shorter than 30 give no area, so callers receive null instead
                // of a rectangle whose top adjustment leaves nothing.
                if (tableHwnd.Value.Height < 30D)
                {
                    return null;
                }
                else
                {
                    var area = tableHwnd
                        .GetValueOrDefault()
                        .SubsctractMargin(MaterialWindow.ShadowMarginShift)
                        .ExtentTop(-30)
                        ;

                    // Without current HudData or a replayer hand, the margin-adjusted area is
                    // returned unchanged.
                    var replayerHand = CurrentHudData?.ReplayerViewModel?.CurrentHand;
                    if (replayerHand == null)
                        return area;

                    return new System.Windows.Rect(area.Left, area.Top, replayerHand.ReplayerSize.Width, replayerHand.ReplayerSize.Height);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Rect? GetTablePrescaleClientArea()
        {
            var tableClientAreaPoints = GetTableClientArea();
            if (!tableClientAreaPoints.HasValue)
                return null;

            // The raw client area goes through the same HudScaleHelper mapping CreateHud uses, and
            // only its prescaled rectangle is returned.
            return HudScaleHelper.GetHudTableArea(tableClientAreaPoints.Value).PrescaledClientArea;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnProfileSwitched(GameTypeOption gameType, int profileId)
        {
            // The chosen profile is written into the game-type option before saving, so the saved
            // configuration and the rebuilt HUD use the same profile.
            gameType.HudProfileId = profileId;
            ConfigGameTypes.I.RequiresProfilesDialog = true;
            ConfigGameTypes.I.Save();
            SwitchHudToProfile(gameType, profileId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnGameTypeSwitched(GameTypeOption gameType, int profileId)
        {
            // Uses Equals to avoid duplicates; a game type not yet listed is inserted at the front
            // of the previous game types.
            if (!ConfigGameTypes.I.PreviousGameTypesInHud.Any(x => x.Equals(gameType)))
            {
                ConfigGameTypes.I.PreviousGameTypesInHud.InsertAndRefresh(0, gameType);
            }

            ConfigGameTypes.I.Save();
            SwitchHudToProfile(gameType, profileId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SwitchHudToProfile(GameTypeOption gameType, int profileId)
        {
            HudData hudData = null;

            // Rebuilds from the current hand, source, preferred-seat player and replayer view
            // model, choosing hand start or actions in hand to match the state shown now; this
            // requires CurrentHudData to be set.
            if (CurrentHudData.IsInitialHandState)
                hudData = HudDataHelper.GetHudDataOnHandStart(CurrentHudData.Hand, CurrentHudData.HandSource, CurrentHudData.PlayerOnPrefferedSeat, Log,  _playersInTableStatsMode.ToList(), null, CurrentHudData.ReplayerViewModel);
            else
                hudData = HudDataHelper.GetHudDataOnActionInHand(CurrentHudData.Hand, CurrentHudData.HandSource, CurrentHudData.PlayerOnPrefferedSeat, Log, _playersInTableStatsMode.ToList(), null, CurrentHudData.ReplayerViewModel);

            if (hudData != null)
            {
                hudData.GameTypeOption = gameType;
                // The rebuilt data is given the new game type, the profile loaded by id and its
                // popup proxy before being applied.
                hudData.HudProfile = profileId.GetEntity<HudProfile>();
                hudData.HudPopupProxy = Workflow.Get<HudProfileProxyProvider>().GetProxy(profileId);
                hudData.TableHudManager = this;
                // A full new-hand update is used so a new logical view is built with the new
                // profile.
                UpdateHudForNewHand(hudData);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Setting the flag under _crl means hand handling already in progress finishes first,
            // and every later call sees the flag and returns.
            lock (_crl)
            {
                _isDisposed = true;

                if (Log != null)
                {
                    ZenreVex.Common.LogSessions.RemoveSession(Log);
                }
            }

            // View disposal goes through the dispatcher helper; the returned task may be null, in
            // which case nothing is awaited.
            var t = ZenreVex.Common.DispatcherHelper.InvokeIfNotSTA(() => _tableHudViewManager?.Dispose());
            t?.Wait();
        }
    }
}
