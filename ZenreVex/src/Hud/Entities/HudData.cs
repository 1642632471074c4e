using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Model.Logical;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Hud.Entities
{
    /// <summary>
    /// Everything one HUD drawing over a table needs for one state of a hand: the hand, its
    /// profile and popup, the players' dynamic display data and who sits on the preferred seat.
    /// </summary>
    public class HudData
    {
        public Hand Hand;
        public HandSources HandSource;
        public GameTypeOption GameTypeOption;
        public HudProfile HudProfile;
        public HudPopupProfileProxy HudPopupProxy;
        public PopupProfile MainPopupProfile;
        public IntPtr TableHwnd;
        public string TableName;

        /// <summary>
        /// The hand at its start, before anybody acted: no dynamic display data yet.
        /// </summary>
        public bool IsInitialHandState;

        /// <summary>
        /// The player the seats are turned around, so that he sits on the preferred seat.
        /// </summary>
        public PlayerInHand PlayerOnPrefferedSeat;

        /// <summary>
        /// Null at the hand's start.
        /// </summary>
        public List<PlayerDynamicDisplayData> PlayerDynamicDisplayDatas;

        /// <summary>
        /// The display filters each player hit in the hand so far, by nickname.
        /// </summary>
        public Dictionary<string, List<int>> PlayersHitedFilters;

        /// <summary>
        /// Nicknames shown with their statistics at this table only.
        /// </summary>
        public List<string> PlayersInTableStatsMode;

        public DynamicMessagesSequence DynamicMessage;
        public ShowdownHudInfo ShowdownHudInfo;
        public ReplayerViewModel ReplayerViewModel;
        public TableHudManager TableHudManager;
        public bool IsEditorsPreview;

        public GameType GameType => Hand?.GameType;

        public bool IsInTableStatsMode(string nickname)
        {
            return PlayersInTableStatsMode != null && PlayersInTableStatsMode.Contains(nickname);
        }

        public void LogPlayerDynamicDisplayDatas(SessionAdvanced session)
        {
            if (PlayerDynamicDisplayDatas == null)
                return;

            session.LogString($"PlayerDynamicDisplayDatas of hand #{Hand?.GameNumber}", PlayerDynamicDisplayDatas.AggregateToStr(x => x.ToString(), "\n"));
        }
    }
}
