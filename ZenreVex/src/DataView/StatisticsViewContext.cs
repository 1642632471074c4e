using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Where a statistics view is shown (HUD, main, assigned or stat popup, range research report,
    /// replayer) and what limits it: the flags every stat view reads to pick its behaviour.
    /// Popups get a clone, so flags they set do not leak back to the view that opened them.
    /// </summary>
    public class StatisticsViewContext : ICloneable<StatisticsViewContext>
    {
        public bool IsHud;
        /// <summary>
        /// A HUD item shown inside a popup; it is never dragged.
        /// </summary>
        public bool IsInnerPopup;
        public bool IsHudOnHero;
        public bool IsReplayer;
        public bool IsLive;
        public bool IsAnonimousTable;
        public bool IsTableStatsMode;
        /// <summary>
        /// The player's statistics for this table only, used while in table statistics mode.
        /// </summary>
        public PlayerStatisticsData TablePsd;
        public bool IsStatisticsProhibited;
        public bool IsRestrictionsApplied;
        /// <summary>
        /// The licence's restriction of preflop charts: the restriction the views apply.
        /// </summary>
        public bool IsPreflopChartsRestricted { get => IsRestrictionsApplied; set => IsRestrictionsApplied = value; }
        public bool IsDynamicHudEnabled;

        /// <summary>
        /// The manager of the table a HUD view is shown at; null outside the HUD.
        /// </summary>
        public Hud.TableHudManager TableHudManager;

        public bool IsMainPopup;
        public bool IsAssignedPopup;
        public bool IsStatsPopup;
        public bool IsOpenedFromPlayersList;
        public PopupProfile PopupProfile;

        /// <summary>
        /// The popup shows hero's statistics against the player instead of the player's own.
        /// </summary>
        public bool IsHerosStatisticsMode;
        public NicknameRoom HeroPlayer;
        public NicknameRoom Player;

        public bool IsRangeResearchReport;
        public bool IsRangeResearchSingleStatReport;
        public RangeReport RangeReseachReport;
        /// <summary>
        /// The custom filter of a custom-filter range research report; null otherwise.
        /// </summary>
        public Filter RangeResearchReportCustomFilter;

        public List<NoteGroup> NoteGroups;

        /// <summary>
        /// Tell the views of this player about filter stat, dynamic display data, badge and
        /// expression stat changes; a popup creates them when missing and its clones share them.
        /// Stack size changes come from the HUD only.
        /// </summary>
        public FiltersDataChangedEventAggregator FilterStatDataEventAggregator;
        public DisplayDataChangedEventAggregator DisplayDataEventAggregator;
        public PlayerBadgeActivatedEventAggregator BadgeActivatedEventAggregator;
        public PlayerBadgeDeactivatedEventAggregator BadgeDeactivatedEventAggregator;
        public ExpressionStatChangedEventAggregator ExpressionEventAggregator;
        public PlayerStacksizeDataChangedEventAggregator StacksizeEventAggregator;

        public bool IsHerosStatistics => IsHerosStatisticsMode;

        public bool IsPackPurchased(string packId)
        {
            return LicenseProvider.IsPackPurchased(packId);
        }

        /// <summary>
        /// The popups of the profiles this view shows, whose notes containers give its note groups.
        /// </summary>
        public IEnumerable<Popup> GetPopupsFromProfiles()
        {
            return new[] { PopupProfile?.Popup }.Where(x => x != null);
        }

        public StatisticsViewContext WithPlayer(NicknameRoom player)
        {
            Player = player;
            return this;
        }

        public StatisticsViewContext TableStatsMode(bool isTableStatsMode)
        {
            IsTableStatsMode = isTableStatsMode;
            return this;
        }

        /// <summary>
        /// Shallow copy: profile, report, note groups and table statistics are shared.
        /// </summary>
        public StatisticsViewContext Clone()
        {
            return (StatisticsViewContext)MemberwiseClone();
        }

        public StatisticsViewContext Clone(params Action<StatisticsViewContext>[] changes)
        {
            var clone = Clone();
            foreach (var change in changes)
            {
                change(clone);
            }
            return clone;
        }
    }
}
