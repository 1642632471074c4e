/*
 * Opens the per-player main statistics popup, or reopens it with another profile. ShowMainPopup
 * resolves the player's statistics, game type, profile and event aggregators into the context,
 * then either reuses the player's open popup or hands new view data to ManualPopupHelper.
 * ReopenMainPopup closes the open popup and shows a new one at the same position.
 */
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
    public class StatisticsPopupService
    {
        private static readonly PsdCache psdCache;
        private static readonly TablesPsdCache tablesPsdCache;
        private static readonly PlayerNotesProvider pnProvider;
        private static readonly IProfileForGametypeProvider profileForGametypeProvider;

        /// <summary>
        /// Runs once, before the class is first used, so every call shares the same services from
        /// Workflow.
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

        public static void ReopenMainPopup(MainPopupViewModel mainPopupViewModel, GameTypeOption gameType, int profileId, bool isHerosStatisticsMode = false)
        {
            StatisticsViewContext newContext = mainPopupViewModel.Context.Clone();
            newContext.PopupProfile = profileId.GetEntity<PopupProfile>();
            newContext.IsHerosStatisticsMode = isHerosStatisticsMode;

            Window oldPopup = AppWindowsHelper.FindWindow(x => PopupHelper.GetIsMainPopup(x) && PopupHelper.GetPlayer(x).Equals(mainPopupViewModel.Data.Player));
            
            Point oldPosition = new Point(oldPopup.Left, oldPopup.Top);

            // The old window must close first, or ShowMainPopup would find it as this player's
            // main popup and return it instead of opening a new one.
            oldPopup.Close();

            Window newPopup = ShowMainPopup(mainPopupViewModel.Nickname, mainPopupViewModel.Data.Player.Room, gameType, newContext);

            // default(Point) is (0, 0), so a popup placed exactly at the top-left corner is not
            // moved back there.
            if (newPopup != null && !oldPosition.Equals(default(Point)))
            {
                newPopup.Left = oldPosition.X;
                newPopup.Top = oldPosition.Y;
            }
        }
        
        public static Window ShowMainPopup(string nickname, Rooms room, GameTypeOption gameType, StatisticsViewContext context, Hand currentHand = null, PlayerStatisticsData psd = null, bool closeOtherPopupOnPlayer = false)
        {
            if (string.IsNullOrWhiteSpace(nickname))
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog("Undefined player nickname");
                return null;
            }

            NicknameRoom player = nickname.ToNicknameRoom(room);

            // A caller-supplied psd is used as is. Table statistics mode takes the context's table
            // data, or an empty record for the player. Other modes read psdCache.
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
            
            // The fallbacks are the psd's major game type, the first configured one, then a new
            // default, so gameType is never null below.
            gameType = gameType ?? ConfigGameTypes.I.FindGameType(psd.GetMajorGameTypeId()) ?? ConfigGameTypes.I.FirstGameType ?? new GameTypeOption();

            // The caller's context object is changed in place and keeps these flags and the chosen
            // profile.
            context.IsMainPopup = true;
            context.IsAssignedPopup = false;
            context.IsStatsPopup = false;
            context.PopupProfile = context.PopupProfile ?? gameType.PopupProfile;
            if (context.IsHerosStatisticsMode)
            {
                // The room configuration's hero name takes precedence over ConfigHeronames.
                context.HeroPlayer = (ConfigRooms.I.GetHeroname(room) ?? ConfigHeronames.I.GetHeroname(room)).ToNicknameRoom(room);
            }

            {
                // If neither the context nor the game type supplies a profile, the first stored
                // profile is used. If none is stored, a warning is logged and null is returned.
                if (context.PopupProfile == null)
                {
                    LogSessions.Main.LogWarning("StatosticsPopupService.ShowMainPopup: No PopupProfile for gametype = " + gameType);
                    context.PopupProfile = Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault(); 
                    if (context.PopupProfile == null)
                    {
                        return null;
                    }
                }
            }
        
            // Aggregators already on the context are kept and only missing ones are created.
            context.FilterStatDataEventAggregator = context.FilterStatDataEventAggregator ?? new FiltersDataChangedEventAggregator();
            context.DisplayDataEventAggregator = context.DisplayDataEventAggregator ?? new DisplayDataChangedEventAggregator();
            context.BadgeActivatedEventAggregator = context.BadgeActivatedEventAggregator ?? new PlayerBadgeActivatedEventAggregator();
            context.BadgeDeactivatedEventAggregator = context.BadgeDeactivatedEventAggregator ?? new PlayerBadgeDeactivatedEventAggregator();
            context.ExpressionEventAggregator = context.ExpressionEventAggregator ?? new ExpressionStatChangedEventAggregator();
           
            // Main popups are checked in collection order. Unpinned ones are closed until this
            // player's popup is reached, which is activated and returned unless
            // closeOtherPopupOnPlayer is set.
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

            // Heroes statistics mode reads the hero variants of the hand count and game type data
            // for gameType.Id.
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
}
