using System;
using System.Linq;
using System.Windows;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Config;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Opens the main statistics popup for one player, keeping at most one main popup per player.
    /// </summary>
    public class StatisticsPopupService
    {
        private static readonly PsdCache psdCache;
        private static readonly TablesPsdCache tablesPsdCache;
        private static readonly PlayerNotesProvider pnProvider;
        private static readonly IProfileForGametypeProvider profileForGametypeProvider;

        /// <summary>
        /// Dependencies are resolved once, on first use of the type, and shared by all calls.
        /// </summary>
        static StatisticsPopupService()
        {
            psdCache = Workflow.Get<PsdCache>();
            tablesPsdCache = Workflow.Get<TablesPsdCache>();
            pnProvider = Workflow.Get<PlayerNotesProvider>();
            profileForGametypeProvider = Workflow.Get<IProfileForGametypeProvider>();
        }

        public void ShowPopupEditorPreview()
        {
            
        }

        /// <summary>
        /// Replaces the player's open main popup with one using another profile, keeping the old
        /// window position.
        /// </summary>
        public static void ReopenMainPopup(MainPopupViewModel mainPopupViewModel, GameTypeOption gameType, int profileId, bool isHerosStatisticsMode = false)
        {
            // Works on a clone so the context of the popup being closed is left unchanged.
            StatisticsViewContext newContext = mainPopupViewModel.Context.Clone();
            newContext.PopupProfile = profileId.GetEntity<PopupProfile>();
            newContext.IsHerosStatisticsMode = isHerosStatisticsMode;

            Window oldPopup = AppWindowsHelper.FindWindow(x => PopupHelper.GetIsMainPopup(x) && PopupHelper.GetPlayer(x).Equals(mainPopupViewModel.Data.Player));
            
            // Read the position before Close, since the new window is placed at the same spot.
            Point oldPosition = new Point(oldPopup.Left, oldPopup.Top);

            oldPopup.Close();

            Window newPopup = ShowMainPopup(mainPopupViewModel.Nickname, mainPopupViewModel.Data.Player.Room, gameType, newContext);

            // A (0,0) position counts as "no position", so a popup sitting exactly at the top-left
            // corner is not restored there.
            if (newPopup != null && !oldPosition.Equals(default(Point)))
            {
                newPopup.Left = oldPosition.X;
                newPopup.Top = oldPosition.Y;
            }
        }
        
        /// <summary>
        /// Returns null when the nickname is blank or no popup profile exists. Otherwise returns
        /// the existing or newly opened main popup.
        /// </summary>
        public static Window ShowMainPopup(string nickname, Rooms room, GameTypeOption gameType, StatisticsViewContext context, Hand currentHand = null, PlayerStatisticsData psd = null, bool closeOtherPopupOnPlayer = false)
        {
            if (string.IsNullOrWhiteSpace(nickname))
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog("Undefined player nickname");
                return null;
            }

            NicknameRoom player = nickname.ToNicknameRoom(room);

            // Explicit psd wins. In table-stats mode the table's data is used, or an empty record
            // for the player. Otherwise the data comes from the shared cache.
            if (psd == null)
            {
                if (context.IsTableStatsMode)
                {
                    psd = context.TablePsd;
                    if (psd == null)
                    {
                        psd = new PlayerStatisticsData();
                        psd.Player = player;
                    }
                }
                else
                {
                    psd = psdCache.GetItem(player);
                }
            }

            PlayerNotes pn = pnProvider.GetNotes(player);
            
            // Falls back in order: the given type, the player's major game type, the first
            // configured type, then an empty option. This keeps gameType non-null below.
            gameType = gameType ?? ConfigGameTypes.I.FindGameType(psd.GetMajorGameTypeId()) ?? ConfigGameTypes.I.FirstGameType ?? new GameTypeOption();

            context.IsMainPopup = true;
            context.IsAssignedPopup = false;
            context.IsStatsPopup = false;
            // A profile already on the context, as set by ReopenMainPopup, takes precedence over
            // the game type's default.
            context.PopupProfile = context.PopupProfile ?? gameType.PopupProfile;
            if (context.IsHerosStatisticsMode)
            {
                // The room-specific hero name is preferred. The global hero-name config is used
                // only when the room has none.
                context.HeroPlayer = (ConfigRooms.I.GetHeroname(room) ?? ConfigHeronames.I.GetHeroname(room)).ToNicknameRoom(room);
            }

            {
                if (context.PopupProfile == null)
                {
                    LogSessions.Main.LogWarning("StatosticsPopupService.ShowMainPopup: No PopupProfile for gametype = " + gameType);
                    // Falls back to any stored profile. With an empty repository no popup is
                    // shown.
                    context.PopupProfile = Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault(); 
                    if (context.PopupProfile == null)
                    {
                        return null;
                    }
                }
            }
        
            // Aggregators are created only when missing, so a cloned context keeps sharing the
            // ones it already had.
            context.FilterStatDataEventAggregator = context.FilterStatDataEventAggregator ?? new FiltersDataChangedEventAggregator();
            context.DisplayDataEventAggregator = context.DisplayDataEventAggregator ?? new DisplayDataChangedEventAggregator();
            context.BadgeActivatedEventAggregator = context.BadgeActivatedEventAggregator ?? new PlayerBadgeActivatedEventAggregator();
            context.BadgeDeactivatedEventAggregator = context.BadgeDeactivatedEventAggregator ?? new PlayerBadgeDeactivatedEventAggregator();
            context.ExpressionEventAggregator = context.ExpressionEventAggregator ?? new ExpressionStatChangedEventAggregator();
           
            // Scans in window order. Unpinned main popups of other players met before a match are
            // closed. A popup for the same player is activated and returned unless
            // closeOtherPopupOnPlayer is set, in which case it is closed too when unpinned.
            foreach (Window window in System.Windows.Application.Current.Windows)
            {
                if (PopupHelper.GetIsMainPopup(window))
                {
                    NicknameRoom windowPlayer = PopupHelper.GetPlayer(window);

                    if (windowPlayer.Equals(player) && !closeOtherPopupOnPlayer)
                    {
                        window.Activate();
                        return window;
                    }

                    PinableWindowHelper.CloseIfNotPinned(window);
                }
            }

            // Hero mode reads the hero-side hand count and stats for the chosen game type instead
            // of the player's own.
            StatisticsViewData viewData = new StatisticsViewData
            {
                CurrentHand = currentHand,
                GameTypeOption = gameType,
                Psd = psd,
                HandsCount = context.IsHerosStatisticsMode ? psd.GetHerosHandsCount(gameType.Id) : psd.GetHandsCount(gameType.Id),
                GameTypeStatData = context.IsHerosStatisticsMode ? psd.GetHerosGameTypeDataFull(gameType.Id) : psd.GetGameTypeDataFull(gameType.Id),
                PlayerNotes = pn,
                FilterIdsWithNotes = pn.GetFilterIdsWithNotes()
            };

            return ManualPopupHelper.OpenMainPopup(viewData, context, context.PopupProfile, 0);
        }
    }

    /// <summary>
    /// Fixed set of hand-grid sizes. Ids are not in size order; for example Id 8 (edge 78) lies
    /// between Ids 2 and 3.
    /// </summary>
    public static class PreflopDiagramAllowedSizes
    {
        public static System.Collections.Generic.List<PreflopDiagramSize> Sizes;
        
        static PreflopDiagramAllowedSizes()
        {
            Sizes = new System.Collections.Generic.List<PreflopDiagramSize>()
            {
                new PreflopDiagramSize()
                {
                    Id = 1,
                    Edge = 26,
                    ShowCardMarkers = false,
                    ShowGridLines = true,
                    MarginBetwwenCells = false
                },
                new PreflopDiagramSize()
                {
                    Id = 2,
                    Edge = 52,
                    ShowCardMarkers = false,
                    ShowGridLines = true,
                    MarginBetwwenCells = false
                },
                new PreflopDiagramSize()
                {
                    Id = 8,
                    Edge = 78,
                    ShowCardMarkers = false,
                    ShowGridLines = true,
                    MarginBetwwenCells = false,
                    CornerRadius = 4
                },
                new PreflopDiagramSize()
                {
                    Id = 3,
                    Edge = 104,
                    ShowCardMarkers = true,
                    ShowGridLines = true
                },
                new PreflopDiagramSize()
                {
                    Id = 4,
                    Edge = 156,
                    ShowCardMarkers = true,
                    ShowGridLines = false
                },
                new PreflopDiagramSize()
                {
                    Id = 5,
                    Edge = 208,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 9
                },
                new PreflopDiagramSize()
                {
                    Id = 6,
                    Edge = 312,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 14,
                    CornerRadius = 3
                },
                new PreflopDiagramSize()
                {
                    Id = 7,
                    Edge = 390,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 14,
                    AbbreviationFontWeight = System.Windows.FontWeights.SemiBold,
                    ShowHandsCounts = true,
                    CornerRadius = 4
                },
                new PreflopDiagramSize()
                {
                    Id = 9,
                    Edge = 468,
                    ShowCardMarkers = false,
                    ShowGridLines = false,
                    ShowCellAbbreviations = true,
                    CellAbbrFontSize = 19,
                    AbbreviationFontWeight = System.Windows.FontWeights.SemiBold,
                    HandsCountFontSizeReduced = 12,
                    ShowHandsCounts = true,
                    CornerRadius = 5
                },
            };
            // Sizes must stay ascending by Edge. GetMinSize takes index 0, and next/previous
            // navigation steps through neighbouring indexes.
            Sizes.SortBy(x => x.Edge);
        }

        public static PreflopDiagramSize GetPreflopDiagramSize(int id)
        {
            return Sizes.FirstOrDefault(x => x.Id == id);
        }
        
        public static PreflopDiagramSize GetMaxSize()
        {
            return Sizes.WithMaxValue(x => x.Edge);
        }
        
        public static PreflopDiagramSize GetMinSize()
        {
            return Sizes[0];
        }
        
        /// <summary>
        /// An edge that matches no size gives FindIndex -1, so this returns the smallest size. From
        /// the largest size it returns null.
        /// </summary>
        public static PreflopDiagramSize GetNextSizeByEdge(double edge)
        {
            int index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge, 1e-06)) + 1;
            return index < Sizes.Count ? Sizes[index] : null;
        }
        
        /// <summary>
        /// An unmatched edge gives index -2 and returns null, as does the smallest size.
        /// </summary>
        public static PreflopDiagramSize GetPreviosSizeByEdge(double edge)
        {
            int index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge, 1e-06)) - 1;
            return index >= 0 ? Sizes[index] : null;
        }
        
        /// <summary>
        /// Picks the closest edge. For example, 100 gives the 104 size, and 500 gives 468.
        /// </summary>
        public static PreflopDiagramSize GetNearestSize(double edge)
        {
            return Sizes.WithMinValue(x => Math.Abs(edge - x.Edge));
        }
    }
}
