/*
 * Builds and keeps up to date the logical tree of one table's HUD: a menu, one panel per shown
 * stat page item of each player, and panels for the last showdown. Each panel is placed by
 * HudDeltaHelper from a HudDeltaParams and the table area. The constructor builds the first set
 * from a HudData. Update takes later hand states, compares each player's dynamic display data with
 * the previous state's, drops or folds the panels of folded players and, in the replayer, brings
 * missing panels back. OnDynamicDisplayDataChanged swaps panels whose dynamic options stop or
 * start to hit, HandleTableStatsModeSwitch rebuilds a player's panels from the other statistics
 * source, and OnTableSizeChanged moves the menu and the panels. All per-player contexts are clones
 * of one base context, so its flags and event aggregators are shared by every panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.Entities;
using ZenreVex.Hud.Controls;
using ZenreVex.Hud.Entities;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;
using ZenreVex.Model.Logical;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public partial class HudViewLogical : GridLogical
    {
        /// <summary>
        /// Statistics source used when a player is not in table stats mode; GetStatisticsViewData
        /// and OnDynamicDisplayDataChanged choose between it and _tablesPsdCache.
        /// </summary>
        private readonly IPlayerStatisticsDataProvider _playerStatisticsDataProvider;
        private readonly PlayerNotesProvider _playerNotesProvider;
        /// <summary>
        /// Statistics source for table stats mode, looked up by table handle, zoom flag and
        /// nickname.
        /// </summary>
        private readonly TablesPsdCache _tablesPsdCache;
        /// <summary>
        /// Put into the base context, so every cloned player context shares this aggregator. Update
        /// publishes each changed display data through it.
        /// </summary>
        public DisplayDataChangedEventAggregator DisplayDataChangedEventAggregator;
        /// <summary>
        /// Also shared through the base context; Update calls it for every player in the hand on
        /// each state.
        /// </summary>
        public PlayerStacksizeDataChangedEventAggregator PlayerStacksizeDataChangedEventAggregator;
        /// <summary>
        /// Seat shift applied to every panel's seat through SeatNmbHelper.Offset. It is the seat of
        /// the player on the preferred seat minus the preferred seat, or 0 when there is no such
        /// player or no preferred seat is set.
        /// </summary>
        public int Offset;

        /// <summary>
        /// Note groups of the HUD popup and the main popup. They go into the base context and into
        /// every StatisticsViewData.
        /// </summary>
        private readonly List<NoteGroup> _noteGroups;
        /// <summary>
        /// Template context holding the table-wide flags. Per-player contexts are clones of it, so
        /// changes made to a clone stay with that player.
        /// </summary>
        private readonly StatisticsViewContext _statisticsViewContextBase;
        /// <summary>
        /// Hand state before the latest Update. It is only read to find each player's previous
        /// display data.
        /// </summary>
        private HudData _lastHudData;
        private HudData _hudData;
        /// <summary>
        /// Area whose prescaled size and gaps turn HudDeltaParams into positions. AddStatPageItem
        /// logs a warning and adds nothing when it is null.
        /// </summary>
        private readonly HudTableArea _hudArea;
        private readonly SessionAdvanced _sessionAdvanced;
        private readonly PreflopChartsDetectionManager _preflopChartsDetectionManager;

        /// <summary>
        /// The HUD of one hand state: the table's menu, the panels of every player the profile's
        /// items are shown for, turned so that the player on the preferred seat sits there, and
        /// the last showdown.
        /// </summary>
        public HudViewLogical(HudData hudData, HudTableArea hudArea, ISwitchProfileDialogObserver iSwitchProfileDialogObserver)
        {
            _hudData = hudData;
            _hudArea = hudArea;
            // Logs go to the table manager's own session when one is set, otherwise to the shared
            // HUD session.
            _sessionAdvanced = hudData.TableHudManager?.Log ?? LogSessions.Hud;
            _playerStatisticsDataProvider = Workflow.Get<PsdCache>();
            _playerNotesProvider = Workflow.Get<PlayerNotesProvider>();
            _tablesPsdCache = Workflow.Get<TablesPsdCache>();
            _preflopChartsDetectionManager = Workflow.Get<PreflopChartsDetectionManager>();
            // Either popup profile may be null; NotNull drops the missing ones before their note
            // containers are collected.
            _noteGroups = new[] { hudData.HudProfile?.Popup, hudData.MainPopupProfile?.Popup }
                .NotNull()
                .SelectMany(x => x.GetAllNotesContainersDistinct())
                .Select(x => x.NoteGroup)
                .ToList();
            // Created before the context is built, because the context keeps references to these
            // same instances.
            DisplayDataChangedEventAggregator = new DisplayDataChangedEventAggregator();
            PlayerStacksizeDataChangedEventAggregator = new PlayerStacksizeDataChangedEventAggregator();

            var hand = hudData.Hand;
            var preferedSeat = ConfigRooms.I.GetPreferedSeat(hand.TableSize, hand.Room);
            // Example: the player on the preferred seat sits on seat 5 and the configured
            // preferred seat is 2, so Offset = 3. With no such player, or a preferred seat of 0,
            // panels keep their own seats.
            Offset = hudData.PlayerOnPrefferedSeat != null && preferedSeat > 0 ? hudData.PlayerOnPrefferedSeat.SeatNmb - preferedSeat : 0;

            // Statistics at PokerMaster tables the hero does not play need the licence's mining
            // rights, and dynamic display options its dynamics.
            var pokerMasterLicense = PokerMasterLicenseProvider.PokerMasterLicenseAnswer?.PokerMasterSubscriptionInfo(LicenseProvider.Decryptor);
            var pokerMasterTrial = PokerMasterLicenseProvider.PokerMasterLicenseAnswer?.TrialInfo(LicenseProvider.Decryptor);
            var isPokerMaster = hand.Room == Rooms.PokerMaster;
            _statisticsViewContextBase = new StatisticsViewContext
            {
                IsHud = true,
                IsReplayer = hudData.HandSource == HandSources.Replayer,
                IsLive = hand.IsLive,
                IsAnonimousTable = hand.IsAnonimousTable,
                IsStatisticsProhibited = isPokerMaster && !PokerMasterLicenseProvider.HitsLicense(hand, pokerMasterLicense, pokerMasterTrial),
                IsDynamicHudEnabled = !isPokerMaster || PokerMasterLicenseProvider.IsDynamicsEnabled(pokerMasterLicense, pokerMasterTrial),
                IsPreflopChartsRestricted = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor)?.IsSymmetric != true,
                PopupProfile = hudData.MainPopupProfile,
                NoteGroups = _noteGroups,
                TableHudManager = hudData.TableHudManager,
                FilterStatDataEventAggregator = new FiltersDataChangedEventAggregator(),
                DisplayDataEventAggregator = DisplayDataChangedEventAggregator,
                BadgeActivatedEventAggregator = new PlayerBadgeActivatedEventAggregator(),
                BadgeDeactivatedEventAggregator = new PlayerBadgeDeactivatedEventAggregator(),
                ExpressionEventAggregator = new ExpressionStatChangedEventAggregator(),
                StacksizeEventAggregator = PlayerStacksizeDataChangedEventAggregator
            };

            // The menu uses the reserved menu seat number and an empty Guid, because it is not a
            // stat page item.
            var menuDeltaParams = new HudDeltaParams(hand.Room, hand.TableSize, hudData.GameType, HudOriginsProvider.HudMenuSeatNmb, Guid.Empty, _statisticsViewContextBase.IsReplayer);
            var menuPosition = HudDeltaHelper.GetPosition(menuDeltaParams, hudArea.PrescaledClientAreaSize, hudArea.PrescaledGapX, hudArea.PrescaledGapY);
            // The menu is the first child; stat page panels and showdown panels follow it.
            AddLogicalChild(new HudMenuLogical(_statisticsViewContextBase)
            {
                GameType = hudData.GameTypeOption,
                HudProfileId = hudData.HudProfile.Id,
                ISwitchProfileDialogObserver = iSwitchProfileDialogObserver,
                HudDeltaParams = menuDeltaParams,
                TableHwnd = hudData.TableHwnd,
                IsReplayer = _statisticsViewContextBase.IsReplayer
            }.WithMargin(menuPosition.X, menuPosition.Y).AlignTopLeft());

            // Sitting-out players get no panels here.
            foreach (var player in hand.Players.Where(x => !x.IsSittingOut))
            {
                AddPlayerStatPageItems(player, hudData);
            }

            // Showdown panels are added only when the hand state brings showdown info;
            // AddShowdownHud still checks the config and the seat list.
            if (hudData.ShowdownHudInfo != null)
            {
                AddShowdownHud(hudData.ShowdownHudInfo, hudData, hudArea);
            }
        }

        /// <summary>
        /// The panels of one player's items that hold for the hand state, as Update restores them
        /// in the replayer; none for a folded player when the HUD hides on folds.
        /// </summary>
        private void AddPlayerStatPageItems(PlayerInHand player, HudData hudData)
        {
            // Matched by nickname; null when the state holds no display data for this player. In
            // that case the fold check below is skipped and only the hand-start options decide.
            var displayData = hudData.PlayerDynamicDisplayDatas?.FirstOrDefault(x => x.Player.Nickname == player.Nickname);
            // Hiding for a hero fold is ignored in the replayer; hiding for the player's own fold
            // is not.
            if (displayData != null &&
                ((displayData.IsFolded && ConfigHudGeneral.I.HideHudIfFolded) ||
                 (displayData.IsHeroFolded && ConfigHudGeneral.I.HideHudIfHeroFolded && !_statisticsViewContextBase.IsReplayer)))
            {
                return;
            }

            // The hero here is whoever sits on the preferred seat, compared by nickname.
            var isHero = player.Nickname == hudData.PlayerOnPrefferedSeat?.Nickname;
            // A clone per player keeps the nickname, table stats mode and hero flag out of the
            // shared base context.
            var statisticsViewContext = _statisticsViewContextBase.Clone()
                .WithPlayer(player.Nickname.ToNicknameRoom(hudData.Hand.Room))
                .TableStatsMode(hudData.IsInTableStatsMode(player.Nickname));
            statisticsViewContext.IsHudOnHero = isHero;
            // Loaded once per player and shared by all of that player's items.
            var statisticsViewData = GetStatisticsViewData(player, hudData, statisticsViewContext.IsTableStatsMode);

            // Items of all stat pages are flattened into one sequence; each gets its own panel.
            foreach (var statPageItem in hudData.HudProfile.Popup.StatPages.SelectMany(x => x.StatPageItems))
            {
                // On the hero, items not marked for the hero are skipped, and in the replayer the
                // hero gets no items. When statistics are prohibited, only items allowed in that
                // case remain.
                if ((isHero && (!statPageItem.ShowOnHero() || _statisticsViewContextBase.IsReplayer)) ||
                    (statisticsViewContext.IsStatisticsProhibited && !statPageItem.ShouldBeShownIfStatisticsProhibited))
                {
                    continue;
                }

                // Items without display options are always shown. Otherwise, in the initial hand
                // state or without display data, the hand-start check decides. In a later state,
                // both the initial and the dynamic checks must hit. A player who is not a reg is
                // passed as a fish.
                if (statPageItem.DisplayOptions != null &&
                    (hudData.Hand.IsInInitialState || displayData == null
                        ? !DisplayOptionsHelper.HitsOnHandStart(hudData.Hand, player, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions,
                            statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0)
                        : !DisplayOptionsHelper.HitsInitialOptions(hudData.Hand, player, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions,
                              statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0) ||
                          !DisplayOptionsHelper.HitsDynamicOptions(statPageItem.DisplayOptions, displayData)))
                {
                    continue;
                }

                AddStatPageItem(statPageItem, player, hudData, statisticsViewData, statisticsViewContext);
            }
        }

        /// <summary>
        /// Runs the constructor in a task started by Task.Factory.StartNew, so the caller awaits
        /// the built view instead of building it itself.
        /// </summary>
        public static async Task<HudViewLogical> InitAsync(HudData hudData, HudTableArea hudArea, ISwitchProfileDialogObserver iSwitchProfileDialogObserver)
        {
            return await Task.Factory.StartNew(() => new HudViewLogical(hudData, hudArea, iSwitchProfileDialogObserver));
        }

        /// <summary>
        /// Applies a new hand state. It runs three passes per player: publish changed display data,
        /// hide panels on folds, and, in the replayer, restore missing panels. It then refreshes
        /// stack sizes and writes the debug log. Errors inside are logged and not rethrown.
        /// </summary>
        public void Update(HudData hudData)
        {
            if (hudData == null) throw new ArgumentNullException(nameof(hudData));
            _sessionAdvanced.EnterMethod("HudViewLogical.Update");
            try
            {
                // The old state has to be saved before it is replaced, because the old display
                // data is read from it below.
                _lastHudData = _hudData;
                _hudData = hudData;

                hudData.LogPlayerDynamicDisplayDatas(_sessionAdvanced);

                foreach (var displayData in hudData.PlayerDynamicDisplayDatas)
                {
                    var isUpdatingHeroHud = displayData.Player.Nickname == hudData.PlayerOnPrefferedSeat?.Nickname;
                    // After an initial hand state there is nothing to compare with, so every
                    // player's display data counts as changed.
                    var oldDisplayData = _lastHudData.IsInitialHandState
                        ? null
                        : _lastHudData.PlayerDynamicDisplayDatas?.FirstOrDefault(x => object.Equals(x.Player, displayData.Player));
                    // Display data that is new or differs from the previous state is handled here
                    // first and then published to subscribers. This is skipped when restrictions
                    // apply or dynamics are disabled.
                    if (!_statisticsViewContextBase.IsRestrictionsApplied &&
                        _statisticsViewContextBase.IsDynamicHudEnabled &&
                        (oldDisplayData == null ||
                         !displayData.Equals(oldDisplayData)))
                    {
                        OnDynamicDisplayDataChanged(displayData);
                        DisplayDataChangedEventAggregator.Publish(displayData);
                    }

                    // Fold hiding is skipped when statistics are prohibited, and at live or
                    // unverified live tables without a hero.
                    if (!_statisticsViewContextBase.IsStatisticsProhibited &&
                        (!(_hudData.Hand.IsLive || _hudData.Hand.IsLiveUnverified) || _hudData.Hand.HasHero) &&
                        ((displayData.IsFolded && ConfigHudGeneral.I.HideHudIfFolded) ||
                         (displayData.IsHeroFolded && ConfigHudGeneral.I.HideHudIfHeroFolded && !_statisticsViewContextBase.IsReplayer)))
                    {
                        // Copied to a list so that Children can be changed while the matches are
                        // processed.
                        var statPageItemViewLogicals = Children.OfType<StatPageItemViewLogical>().Where(x => x.Player.Equals(displayData.Player)).ToList();
                        foreach (var statPageItemViewLogical in statPageItemViewLogicals)
                        {
                            // A stats table that still has cells to show after a fold stays and
                            // switches to its folded view; any other panel is removed.
                            switch (statPageItemViewLogical.FirstChild)
                            {
                                case StatsTableViewLogical statsTableViewLogical:
                                    if (statsTableViewLogical.HasCellsToShowAfterFold())
                                    {
                                        statsTableViewLogical.OnPlayerFolded();
                                    }
                                    else
                                    {
                                        Children.Remove(statPageItemViewLogical);
                                    }
                                    break;
                                default:
                                    Children.Remove(statPageItemViewLogical);
                                    break;
                            }
                        }
                        // Set when any panel of the player matched, even if it was only switched
                        // to the folded view.
                        if (statPageItemViewLogicals.Count > 0)
                        {
                            RequiresUpdate = true;
                        }
                    }

                    // In the replayer with fold hiding on, a player who has not folded gets back
                    // the panels a fold removed earlier, for example after stepping back through
                    // the hand.
                    if (_statisticsViewContextBase.IsReplayer &&
                        !displayData.IsFolded &&
                        ConfigHudGeneral.I.HideHudIfFolded)
                    {
                        // Reusing the context of one of the player's existing panels keeps its
                        // table stats mode; only a player with no panel gets a fresh clone.
                        var statisticsViewContext = GetPlayerStatisticsViewContext(displayData.Player.Nickname) ??
                                                    _statisticsViewContextBase.Clone()
                                                    .WithPlayer(displayData.Player)
                                                    .TableStatsMode(hudData.IsInTableStatsMode(displayData.Player.Nickname));

                        var statisticsViewData = GetStatisticsViewData(hudData.Hand.FindPlayer(displayData.Player.Nickname), hudData, statisticsViewContext.IsTableStatsMode);

                        var statPageItems = (from x in hudData.HudProfile.Popup.StatPages
                                             from y in x.StatPageItems
                                             select y).ToList();
                        foreach (var statPageItem in statPageItems)
                        {
                            // Same item filters as AddPlayerStatPageItems. The dynamic check uses
                            // the display data found again by nickname in the new state.
                            if ((isUpdatingHeroHud && (!statPageItem.ShowOnHero() || _statisticsViewContextBase.IsReplayer)) ||
                                (statisticsViewContext.IsStatisticsProhibited && !statPageItem.ShouldBeShownIfStatisticsProhibited))
                            {
                                continue;
                            }
                            if (statPageItem.DisplayOptions != null)
                            {
                                if (hudData.Hand.IsInInitialState
                                    ? !DisplayOptionsHelper.HitsOnHandStart(hudData.Hand, statisticsViewData.PlayerInHand, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions, 
                                        playerHandsCount: statisticsViewData.HandsCount, 
                                        playerIsFish: !statisticsViewData.IsReg, gameTypeStatData: statisticsViewData.GameTypeStatData, contextFilterId: statPageItem.ContentFilterId ?? 0)
                                    : !DisplayOptionsHelper.HitsInitialOptions(hudData.Hand, statisticsViewData.PlayerInHand, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions, 
                                        playerHandsCount: statisticsViewData.HandsCount,
                                        playerIsFish: !statisticsViewData.IsReg, gameTypeStatData: statisticsViewData.GameTypeStatData, contextFilterId: statPageItem.ContentFilterId ?? 0) ||
                                    !DisplayOptionsHelper.HitsDynamicOptions(statPageItem.DisplayOptions, hudData.PlayerDynamicDisplayDatas.FirstOrDefault(x => x.Player.Nickname == displayData.Player.Nickname)))
                                {
                                    continue;
                                }
                            }

                            // An existing panel is matched by the same item instance and the same
                            // player. If folding cut cells from its stats table, they are rolled
                            // back instead of a second panel being added.
                            var statPageItemViewLogical =
                                Children.OfType<StatPageItemViewLogical>().FirstOrDefault(x => x.StatPageItem == statPageItem && Equals(x.Player, displayData.Player));
                            if (statPageItemViewLogical != null)
                            {
                                if (statPageItemViewLogical.FirstChild is StatsTableViewLogical statsTableViewLogical &&
                                    statsTableViewLogical.HasRemovedCellsDueToPlayerFold)
                                {
                                    statsTableViewLogical.OnPlayerFoldRollback(displayData);
                                }
                                continue;
                            }
                            AddStatPageItem(statPageItem, statisticsViewData.PlayerInHand, hudData, statisticsViewData, statisticsViewContext);
                            RequiresUpdate = true;
                        }
                    }
                }

                // Stack sizes are pushed for every player in the hand on each update, sitting out
                // or not.
                foreach (var player in hudData.Hand.Players)
                {
                    PlayerStacksizeDataChangedEventAggregator.OnStacksizeDataChanged(player, hudData.Hand.Room);
                }
                DebugLogViews();
            }
            catch (Exception e)
            {
                // Errors are logged under this method's name. LeaveMethod below still runs, so the
                // method scope closes either way.
                LogSessions.Hud.LogExceptionUnique("in HudViewLogical.Update", e);
            }
            _sessionAdvanced.LeaveMethod("HudViewLogical.Update");
        }

        /// <summary>
        /// Reads a player's statistics from the per-player cache, or from the table cache in table
        /// stats mode. When nothing is found, an empty PlayerStatisticsData with only Player set is
        /// used, so the panels are still built.
        /// </summary>
        private StatisticsViewData GetStatisticsViewData(PlayerInHand playerInHand, HudData hudData, bool isTableStatsMode)
        {
            var player = playerInHand.Nickname.ToNicknameRoom(hudData.Hand.Room);
            PlayerStatisticsData psd;
            if (!isTableStatsMode)
            {
                psd = _playerStatisticsDataProvider.GetPsd(player) ?? new PlayerStatisticsData()
                {
                    Player = player,
                };
            }
            else
            {
                // Table stats are keyed by the table window handle and whether the game is zoom.
                var tablePsdCacheId = new TablePsdCacheId()
                {
                    TableHwnd = hudData.TableHwnd,
                    IsZoom = hudData.GameType.IsZoom
                };
                psd = _tablesPsdCache.FindPsd(tablePsdCacheId, playerInHand.Nickname) ?? new PlayerStatisticsData()
                {
                    Player = playerInHand.Nickname.ToNicknameRoom(hudData.Hand.Room),
                };
            }
            var statisticsViewData = new StatisticsViewData
            {
                Psd = psd,
                HandsCount = psd.GetHandsCount(hudData.Hand.GameTypeOption.Id),
                GameTypeStatData = psd.GetGameTypeDataFull(hudData.Hand.GameTypeOption.Id),
                CurrentHand = hudData.Hand,
                GameTypeOption = hudData.Hand.GameTypeOption,
                NoteGroups = _noteGroups,
                PlayerNotes = _playerNotesProvider.GetNotes(player),
                FilterIdsWithNotes = _playerNotesProvider.GetNotes(player).GetFilterIdsWithNotes(),
                PlayerInHand = playerInHand,
                PlayerDynamicDisplayData = hudData.PlayerDynamicDisplayDatas?.FirstOrDefault(x => x.Player.Nickname == playerInHand.Nickname),
            };
            return statisticsViewData;
        }

        /// <summary>
        /// Creates one panel for an item and a player, placed at the player's rotated seat.
        /// </summary>
        private void AddStatPageItem(StatPageItem statPageItem, PlayerInHand player, HudData hudData, StatisticsViewData statisticsViewData, StatisticsViewContext statisticsViewContext)
        {
            if (statPageItem == null) throw new ArgumentNullException(nameof(statPageItem));
            if (player == null) throw new ArgumentNullException(nameof(player));
            if (hudData == null) throw new ArgumentNullException(nameof(hudData));
            if (hudData.Hand == null) throw new ArgumentNullException($"{nameof(hudData)}.{nameof(Hand)}");
            if (_hudArea == null)
            {
                LogSessions.Hud.LogWarning($@"Failed to add statpageitem ""{statPageItem.Content}"" for player ""{player.Nickname}""(hand #{hudData.Hand.GameNumber}) because _hudArea (HudTableArea) is null in HudViewLogical.AddStatPageItem");
                return;
            }
            // The player's seat is shifted by Offset, so the panel sits where the rotated view
            // shows that seat.
            var statPageItemPn = SeatNmbHelper.Offset(player.SeatNmb, hudData.Hand.TableSize, Offset);
            // The item's IdInPage is part of the params, so each item of a seat gets its own
            // place.
            var hudDeltaParams = new HudDeltaParams(hudData.Hand.Room, hudData.Hand.TableSize, hudData.GameType, statPageItemPn, statPageItem.IdInPage, _statisticsViewContextBase.IsReplayer);
            var hudPos = HudDeltaHelper.GetPosition(hudDeltaParams, _hudArea.PrescaledClientAreaSize, _hudArea.PrescaledGapX, _hudArea.PrescaledGapY);

            // The params are stored on the panel, so OnTableSizeChanged can place it again later.
            AddLogicalChild(new StatPageItemViewLogical(statPageItem, statisticsViewData, statisticsViewContext, hudDeltaParams).WithMargin(hudPos.X, hudPos.Y).AlignTopLeft());
        }

        /// <summary>
        /// Adds a board panel and one panel per showdown seat.
        /// </summary>
        private void AddShowdownHud(ShowdownHudInfo info, HudData hudData, HudTableArea hudArea)
        {
            // Nothing is added when there are no seats or when showing the last showdown is
            // switched off.
            if (info.SeatInfos == null || info.SeatInfos.Count == 0 || !ConfigHudGeneral.I.ShowLastShowdown)
            {
                return;
            }

            // The board uses seat 0, the replayer flag false and the last flag true.
            var hudDeltaParams = new HudDeltaParams(hudData.Hand.Room, hudData.Hand.TableSize, hudData.GameType, 0, Guid.Empty, false, true);
            var hudPos = HudDeltaHelper.GetPosition(hudDeltaParams, hudArea.PrescaledClientAreaSize, _hudArea.PrescaledGapX, _hudArea.PrescaledGapY);
            // The board is optional; seat panels are added whether or not it exists.
            if (info.Board != null)
            {
                AddLogicalChild(new ShowdownHudBoardViewLogical(info.Board, _statisticsViewContextBase, hudDeltaParams).WithMargin(hudPos.X, hudPos.Y).AlignTopLeft());
            }

            foreach (var showdownSeatHudInfoViewLogical in info.SeatInfos)
            {
                // Rotates showdown seats by Offset, as the players' panels, so they line up with
                // the rotated view.
                hudDeltaParams = new HudDeltaParams(hudData.Hand.Room, hudData.Hand.TableSize, hudData.GameType, SeatNmbHelper.Offset(showdownSeatHudInfoViewLogical.SeatNmb, info.Hand.TableSize, Offset), Guid.Empty, false, true);
                hudPos = HudDeltaHelper.GetPosition(hudDeltaParams, hudArea.PrescaledClientAreaSize, _hudArea.PrescaledGapX, _hudArea.PrescaledGapY);
                // The seat view itself gets the unrotated seat number; only its position uses the
                // rotated one.
                AddLogicalChild(new ShowdownHudSeatViewLogical(showdownSeatHudInfoViewLogical.SeatNmb, _statisticsViewContextBase , hudDeltaParams, showdownSeatHudInfoViewLogical).WithMargin(hudPos.X, hudPos.Y).AlignTopLeft());
            }
        }

        /// <summary>
        /// Adds showdown panels for info that arrives after construction, using the stored hand
        /// state and area, and marks the view for refresh when the config allows it.
        /// </summary>
        public void HandleShowdownHudInfoChanged(ShowdownHudInfo info)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));
            if (ConfigHudGeneral.I.ShowLastShowdown)
            {
                AddShowdownHud(info, _hudData, _hudArea);
                RequiresUpdate = true;
            }
        }

        /// <summary>
        /// Runs in two phases for one player. First it removes or folds the panels whose dynamic
        /// options no longer hit, then it adds panels for items that now hit and are not yet shown.
        /// </summary>
        public void OnDynamicDisplayDataChanged(PlayerDynamicDisplayData displayData)
        {
            // The panels of the player on the preferred seat are never changed by dynamic data.
            if (_hudData.PlayerOnPrefferedSeat?.Nickname == displayData.Player.Nickname)
            {
                return;
            }
            if (_statisticsViewContextBase.IsStatisticsProhibited) return;
            if (!_statisticsViewContextBase.IsDynamicHudEnabled) return;

            // Reuses an existing panel's context, so its table stats mode is kept.
            var statisticsViewContext = GetPlayerStatisticsViewContext(displayData.Player.Nickname) ?? _statisticsViewContextBase.Clone().WithPlayer(displayData.Player).TableStatsMode(_hudData.IsInTableStatsMode(displayData.Player.Nickname));
            // Only panels with display options can stop matching; items without options are never
            // removed here.
            var statPageItemViewLogicals = Children.OfType<StatPageItemViewLogical>().Where(
                x => object.Equals(x.Player, displayData.Player) &&
                     x.StatPageItem.DisplayOptions != null &&
                     !DisplayOptionsHelper.HitsDynamicOptions(x.StatPageItem.DisplayOptions, displayData)).ToList();
            // ToList above keeps Children from being enumerated while this removes panels.
            statPageItemViewLogicals.ForEach(OnPlayerStatPageItemNotMeetDynamicOptionsAnymore);
            if (statPageItemViewLogicals.Count > 0)
            {
                RequiresUpdate = true;
            }
            var playerInHand = _hudData.Hand.FindPlayer(displayData.Player.Nickname);
            // Compared by reference: the hero chosen by config gets removals but no additions.
            if (_hudData.Hand.HeroPlayerByConfig != null && ReferenceEquals(_hudData.Hand.HeroPlayerByConfig, playerInHand))
            {
                return;
            }
            // Same source choice as GetStatisticsViewData. A missing PSD gives 0 hands and null
            // game-type data for the initial-options check.
            var psd = statisticsViewContext.IsTableStatsMode
                ? _tablesPsdCache.FindPsd(new TablePsdCacheId() { TableHwnd = _hudData.TableHwnd, IsZoom = _hudData.GameType.IsZoom }, displayData.Player.Nickname)
                : _playerStatisticsDataProvider.GetPsd(displayData.Player);
            var handsCount = psd?.GetHandsCount(_hudData.Hand.GameTypeOption.Id) ?? 0;
            var gameTypeStatData = psd?.GetGameTypeDataFull(_hudData.Hand.GameTypeOption.Id);
            // Candidates are items whose options can miss at hand start but hit on an action; in
            // the replayer, also items hidden on fold, or any item when fold hiding is on and the
            // player is still in. Such an item must hit both the dynamic and the initial checks.
            // In the replayer, items without options also qualify while the player has not folded.
            // An item already shown for this player, matched by IdInPage, is skipped.
            foreach (var statPageItem in _hudData.HudProfile.Popup.StatPages.SelectMany(x => x.StatPageItems)
                .Where(x => ((x.DisplayOptions != null &&
                              (x.DisplayOptions.CanMissOnStartButHitOnAction() ||
                               (_statisticsViewContextBase.IsReplayer &&
                                (x.DisplayOptions.HideWhenPlayerFolded || (ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)))) &&
                              DisplayOptionsHelper.HitsDynamicOptions(x.DisplayOptions, displayData) &&
                              DisplayOptionsHelper.HitsInitialOptions(_hudData.Hand, playerInHand, _hudData.PlayerOnPrefferedSeat, x.DisplayOptions, playerHandsCount: handsCount, playerIsFish: !playerInHand.IsReg, gameTypeStatData: gameTypeStatData, contextFilterId: x.ContentFilterId ?? 0)) ||
                             (_statisticsViewContextBase.IsReplayer &&
                              x.DisplayOptions == null &&
                              ConfigHudGeneral.I.HideHudIfFolded &&
                              !displayData.IsFolded)) &&
                            !Children.OfType<StatPageItemViewLogical>().Any(y => y.StatPageItem.IdInPage == x.IdInPage && y.Player.Equals(displayData.Player))))
            {
                // View data is loaded again for each added item.
                AddStatPageItem(statPageItem, playerInHand, _hudData, GetStatisticsViewData(playerInHand, _hudData, statisticsViewContext.IsTableStatsMode), statisticsViewContext);
                RequiresUpdate = true;
            }
        }

        /// <summary>
        /// Handles a panel that no longer meets its dynamic options, in the same way as a fold in
        /// Update. A stats table with cells to keep switches to its folded view; anything else is
        /// removed.
        /// </summary>
        private void OnPlayerStatPageItemNotMeetDynamicOptionsAnymore(FrameworkElementLogical frameworkElementLogical)
        {
            if (frameworkElementLogical.FirstChild is StatsTableViewLogical statsTableViewLogical)
            {
                if (statsTableViewLogical.HasCellsToShowAfterFold())
                {
                    statsTableViewLogical.OnPlayerFolded();
                }
                else
                {
                    Children.Remove(frameworkElementLogical);
                }
            }
            else
            {
                Children.Remove(frameworkElementLogical);
            }
            // Set on every panel passed in, including one that stays in Children in its folded
            // view.
            frameworkElementLogical.IsRemovedFromVisualTree = true;
        }

        /// <summary>
        /// Rebuilds every panel of one player so that it reads from the per-player or the table
        /// statistics source. It returns early when statistics are prohibited, the player has no
        /// panels, or the nickname is not in the hand.
        /// </summary>
        public void HandleTableStatsModeSwitch(string nickname, bool isTableStatsActivated)
        {
            if (nickname == null) throw new ArgumentNullException(nameof(nickname));
            if (_statisticsViewContextBase.IsStatisticsProhibited) return;

            var statPageItemViewLogicals = Children.OfType<StatPageItemViewLogical>().Where(x => x.Player.Nickname == nickname).ToList();
            if (statPageItemViewLogicals.Count <= 0)
                return;
            var player = _hudData.Hand.FindPlayer(nickname);
            if (player == null)
            {
                return;
            }
            // All old panels are removed first, then re-added with fresh view data and each
            // panel's own context. The item-and-player lookups never see an old and a new panel of
            // the same item side by side.
            foreach (var statPageItemViewLogical in statPageItemViewLogicals)
            {
                RemoveLogicalChild(statPageItemViewLogical);
            }
            foreach (var statPageItemViewLogical in statPageItemViewLogicals)
            {
                AddStatPageItem(statPageItemViewLogical.StatPageItem, player, _hudData, GetStatisticsViewData(player, _hudData, isTableStatsActivated), statPageItemViewLogical.Context);
            }
            RequiresUpdate = true;
        }

        /// <summary>
        /// Searches the direct children of every stat page panel for the view bound to this table;
        /// null when none matches.
        /// </summary>
        public StatsTableViewLogical FindStatsTableViewLogical(StatsTable statsTable)
        {
            return Children.OfType<StatPageItemViewLogical>().SelectMany(x => x.Children).OfType<StatsTableViewLogical>().FirstOrDefault(x => x.StatTable == statsTable);
        }

        /// <summary>
        /// Recomputes positions from the stored HudDeltaParams of the stat page panels and the menu
        /// for the new area. The root view's margin is copied as well, so already built views move
        /// too.
        /// </summary>
        public void OnTableSizeChanged(HudTableArea hudArea)
        {
            try
            {
                foreach (var frameworkElementLogical in Children)
                {
                    var position = new Point();
                    switch (frameworkElementLogical)
                    {
                        case StatPageItemViewLogical statPageItemViewLogical:
                            position = HudDeltaHelper.GetPosition(statPageItemViewLogical.HudDeltaParams, hudArea.PrescaledClientAreaSize, hudArea.PrescaledGapX, hudArea.PrescaledGapY);
                            break;
                        case HudMenuLogical hudMenuLogical:
                            position = HudDeltaHelper.GetPosition(hudMenuLogical.HudDeltaParams, hudArea.PrescaledClientAreaSize, hudArea.PrescaledGapX, hudArea.PrescaledGapY);
                            break;
                    }
                    frameworkElementLogical.Margin = new Thickness(position.X, position.Y, 0, 0);
                    frameworkElementLogical.RootView.Margin = frameworkElementLogical.Margin;
                }
            }
            catch (Exception e)
            {
                // Errors go to the main log session, not the HUD session.
                LogSessions.Main.LogExceptionUnique("in HudViewLogical.OnTableSizeChanged", e);
            }
        }

        /// <summary>
        /// Snapping to device pixels keeps the HUD's small texts and borders on whole pixels.
        /// </summary>
        public override FrameworkElement GetRootView()
        {
            var rootView = base.GetRootView();
            rootView.SnapsToDevicePixels = true;
            return rootView;
        }

        /// <summary>
        /// Takes the context of the player's first panel; null when the player has no panel, and
        /// callers then build a new clone.
        /// </summary>
        private StatisticsViewContext GetPlayerStatisticsViewContext(string nickname)
        {
            var statPageItemViewLogical = Children.OfType<StatPageItemViewLogical>().FirstOrDefault(x => x.Player.Nickname == nickname);
            return statPageItemViewLogical?.Context;
        }

        /// <summary>
        /// Only runs while the logging session is on, since it walks every panel and formats every
        /// stats table.
        /// </summary>
        private void DebugLogViews()
        {
            if (_sessionAdvanced.IsOn())
            {
                // Groups visible panels by nickname, so the log shows each player's items with
                // their position and content.
                var nicks = new Dictionary<string, List<StatPageItemViewLogical>>();
                foreach (var statPageItemViewLogical in Children.OfType<StatPageItemViewLogical>())
                {
                    nicks.AddOrAddToList(statPageItemViewLogical.Player.Nickname, statPageItemViewLogical);
                }
                var visibleStatPageItems = new Gurock.SmartInspect.InspectorViewerContext();
                foreach (var nickvisitems in nicks)
                {
                    visibleStatPageItems.StartGroup(nickvisitems.Key);
                    foreach (var visStatPageItem in nickvisitems.Value)
                    {
                        visibleStatPageItems.AppendKeyValue(visStatPageItem.StatPageItem.IdInPage.ToString(), $"Position = {visStatPageItem.Margin}, Content = {visStatPageItem.StatPageItem.Content}");
                    }
                }

                _sessionAdvanced.LogCustomContext("Visible StatPageItems", LogEntryType.Text, visibleStatPageItems);

                // For each player in the hand, logs the cells of panels whose content is a stats
                // table; FirstChild is cast to the stats table view for those panels.
                _hudData.Hand.Players.ForEach(player =>
                {
                    using (var visstat = new DataViewerContext())
                    {
                        var statPageItemViewLogicals = Children.OfType<StatPageItemViewLogical>().Where(x => x.Player.Nickname == player.Nickname && x.StatPageItem.Content is StatsTable);
                        foreach (var statPageItemView in statPageItemViewLogicals)
                        {
                            visstat.AppendLine($"*****{statPageItemView.StatPageItem.IdInPage}*******");
                            visstat.AppendText(statPageItemView.FirstChild.Cast<StatsTableViewLogical>().GetCellsString());
                            visstat.AppendLine(" ");
                            visstat.AppendLine(" ");
                        }
                        _sessionAdvanced.LogCustomContext("VisibleStatsTables[" + player.Nickname + "]", LogEntryType.Text, visstat);
                    }
                });
            }
        }
    }
}
