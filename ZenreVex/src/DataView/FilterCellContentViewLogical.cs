/*
 * Builds and refreshes the text of one statistics-table cell that shows a filter's stat value, its
 * opportunity count and an optional value against the hero. Update turns the cell content, view
 * data and context into display strings, visibility flags, opacities and fonts kept in fields.
 * UpdateRootView and GetRootView then render those fields as runs in a TextBlock. The public
 * constructor runs Update once and subscribes to stat-data events, so later changes rerun Update
 * or only recolor, then set RequiresUpdate. AssignPopup reads state saved by Update, so Update
 * must have run before it.
 */
using Common;
using Common.Annotations;
using ZenreVex.Annotations;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace ZenreVex.DataView
{
    public class FilterCellContentViewLogical : FrameworkElementLogical, IAssignPopupHelper
    {
        #region fields

        /// <summary>
        /// The cell's top-left and bottom-right corners of its span, worked out by the public
        /// constructor; for example col 2 with colSpan 3 gives _mainCol 4.
        /// </summary>
        private readonly int _row, _col, _mainRow, _mainCol;
        /// <summary>
        /// Resolved from the cell's entity id by the public constructor; Update, AssignPopup and
        /// ToString still test it for null before use.
        /// </summary>
        [NotNull] private readonly Filter _filter;

        /// <summary>
        /// Display state written by Update and read by UpdateRootView and ToString; a field that a
        /// branch of Update does not assign keeps its value from the previous call.
        /// </summary>
        public FontOptions Font;
        public FontOptions VsHeroFont;
        public string StatValueString;
        public bool ShowOpportunities;
        public int Opportunities;
        public FontOptions OpportunitiesFontOptions;
        public bool ShowVsHeroStatValue;
        public bool SubstituteByVsHero;
        public bool ShowVsHeroOpportunities;
        public string StatValueStringVsHero;
        public int OpportunitiesVsHero;

        /// <summary>
        /// The last inputs given to Update, kept so that popups, event handlers and UpdateRootView
        /// can reuse them; null until the first Update, which the public constructor runs.
        /// </summary>
        [CanBeNull] private StatCellContent _statCellContent;
        [CanBeNull] private StatisticsViewData _statisticsViewData;
        [CanBeNull] private StatisticsViewContext _statisticsViewContext;
        /// <summary>
        /// Foreground opacity of the main value and its opportunities, starting at 1 and lowered by
        /// Update for a missing value or a small sample.
        /// </summary>
        private double Opacity = 1;
        private double _opacityAutoVsHero = 1;
        /// <summary>
        /// True when restrictions are applied and the filter depends on the board or hole cards;
        /// such a cell shows "--" and gets no default popup.
        /// </summary>
        private bool _isFilterDependantOnRestrictedParams;

        #endregion

        #region publics

        public void Update(
            [NotNull] StatCellContent statCellContent,
            [NotNull] StatisticsViewData data,
            [NotNull] StatisticsViewContext context
            )
        {
            _statCellContent = statCellContent;
            _statisticsViewData = data;
            _statisticsViewContext = context;

            // Cloned so that the foreground changes below do not alter the cell content's
            // FontOptions or the shared default.
            Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();

            // Copied from the main font after cloning, then underlined so that the value against
            // the hero stands apart from the main value.
            VsHeroFont = Font.Clone();
            VsHeroFont.IsUnderlined = true;

            VerticalAlignment = statCellContent.VerticalAlignment;
            HorizontalAlignment = statCellContent.HorizontalAlignment;

            _isFilterDependantOnRestrictedParams =
                _statisticsViewContext.IsRestrictionsApplied
                && _filter != null
                && (_filter.DependsOnBoard() || _filter.DependsOnHoleCardsPs());

            // Dropping the stat data here sends a restriction-dependent cell into the "--" branch
            // below.
            var statData = _isFilterDependantOnRestrictedParams
                ? null
                : data.GameTypeStatData?.GetStatData(statCellContent.EntityId);

            // The placeholder covers missing data, a missing filter, or a locked filter whose pack
            // is not purchased, and it is always dimmed.
            if (statData == null || _filter == null || (_filter.IsLocked && !context.IsPackPurchased(_filter.PackId)))
            {
                StatValueString = "--";
                Opacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;
            }
            else
            {
                // Strict less-than: with a threshold of 10, a sample of 7 is dimmed and a sample
                // of 10 is not.
                if (statData.Opportunities < ConfigDataViewGeneral.I.MaxOppsToEnableStatOpacity)
                    Opacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;

                var statValue = StatValueHelper.GetStatValue(statData.Cases, statData.Opportunities);

                StatValueString = StatValueHelper.AddPrecedingZeroIfNeeded(statValue.ValueString, context);
                Opportunities = statValue.Opps;
                // Counts are shown only for samples at or below MaxOppsToShowOpps; the HUD setting
                // applies only when the context is a HUD.
                ShowOpportunities = statValue.Opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps
                                    && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);
                OpportunitiesFontOptions = new FontOptions
                {
                    FontSize = ConfigDataViewGeneral.I.OppsFontSize,
                    Foreground = ConfigDataViewGeneral.I.OppsForegroundBrush
                };

                var statValueVsHero = StatValueHelper.GetStatValue(statData.VsHeroCases, statData.VsHeroOpps);

                // The HUD or popup settings are picked by context.IsHud; with a minimum of 5, a
                // count of exactly 5 passes because the check is >=.
                ShowVsHeroStatValue = statValueVsHero.Value != null
                                      && !statCellContent.DoNotShowVsHeroStatInScopes
                                      && (context.IsHud ? ConfigHudDataView.I.ShowAutoVsHero : ConfigPopupDataView.I.ShowAutoVsHero)
                                      && statValueVsHero.Opps >= (context.IsHud ? ConfigHudDataView.I.MinOppsToShowAutoVsHero : ConfigPopupDataView.I.MinOppsToShowAutoVsHero);

                OpportunitiesVsHero = statValueVsHero.Opps;

                if (OpportunitiesVsHero < ConfigDataViewGeneral.I.MaxOppsToEnableStatOpacity)
                    _opacityAutoVsHero = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;

                // Substitution replaces the main value entirely in UpdateRootView; it is never
                // used in the hero's own statistics mode and has its own minimum count.
                SubstituteByVsHero = !context.IsHerosStatisticsMode
                                     && statValueVsHero.Value != null
                                     && !statCellContent.DoNotSubstituteByVsHeroStat
                                     && (context.IsHud ? ConfigHudDataView.I.ShowAutoVsHero : ConfigPopupDataView.I.ShowAutoVsHero)
                                     && statValueVsHero.Opps >= (context.IsHud ? ConfigHudDataView.I.MinOppsToSubstituteByAutoVsHero : ConfigPopupDataView.I.MinOppsToSubstituteByAutoVsHero);

                ShowVsHeroOpportunities = statValueVsHero.Opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps
                                          && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);

                StatValueStringVsHero = StatValueHelper.AddPrecedingZeroIfNeeded(statValueVsHero.ValueString, context);
            }
            // Colors apply only when ranges exist and either there is no dependency id or
            // restrictions are off; under restrictions only the first two ranges are used. A null
            // color keeps the current foreground.
            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0 && (statCellContent.ColorRangesDependancyId == 0 || !context.IsRestrictionsApplied))
            {
                Font.Foreground =
                    (statCellContent.ColorRangesDependancyId == 0
                        ? ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, statData?.StatValue?.Value)
                        : ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()))
                    ?? Font.Foreground;

                // With no dependency, the font for the hero value is colored by the hero value;
                // with a dependency, both fonts get the color of the dependency stat.
                VsHeroFont.Foreground =
                    (statCellContent.ColorRangesDependancyId == 0
                        ? ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, statData?.VsHeroStatValue?.Value)
                        : ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()))
                    ?? VsHeroFont.Foreground;
            }
        }

        /// <summary>
        /// Expects the TextBlock made by GetRootView; the cast throws for any other element. Clears
        /// earlier inlines, then uses one of three layouts.
        /// </summary>
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            var tb = (TextBlock) rootView;
            tb.Inlines.Clear();

            // The note marker gets this cell's span corners; range research reports get no marker.
            if (!_statisticsViewContext.IsRangeResearchReport)
                StatNoteMarkerVisibilityController.SetStatNoteMarkerVisibilityController(tb, new StatNoteMarkerVisibilityController(tb, _statisticsViewData, _statCellContent.EntityId, _row, _col, _mainRow, _mainCol));

            if (SubstituteByVsHero)
            {
                // Substitution layout: a leading space, the value against the hero and maybe its
                // count, all at the opacity for that value.
                tb.Inlines.Add(new Run(" " + StatValueStringVsHero).WithFontOptions(VsHeroFont).WithForegroundOpacity(_opacityAutoVsHero));
                if (ShowVsHeroOpportunities)
                    tb.Inlines.Add(new Run(OpportunitiesVsHero.ToString(CultureInfo.InvariantCulture)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(_opacityAutoVsHero));
            }
            else if (!ShowOpportunities && !ShowVsHeroStatValue)
            {
                // Plain layout: only the value, set as Text, with the opacity baked into a brush
                // rebuilt from the current foreground or the default.
                tb.Text = StatValueString;
                tb.WithFontOptions(Font);
                tb.Foreground = (tb.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush(Opacity);
            }
            else
            {
                // Composite layout; with IsOpportunitiesInScopes, a value "25" with 12
                // opportunities and a hero value "30" with 8 gives "25(12)(30(8))".
                tb.Inlines.Add(new Run(StatValueString).WithFontOptions(Font).WithForegroundOpacity(Opacity));
                if (ShowOpportunities)
                    tb.Inlines.Add(new Run((ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? "(" : null) + Opportunities.ToString(CultureInfo.InvariantCulture) + (ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? ")" : null)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(Opacity));
                if (ShowVsHeroStatValue)
                {
                    tb.Inlines.Add(new Run("(").WithFontOptions(Font).WithForegroundOpacity(_opacityAutoVsHero));
                    tb.Inlines.Add(new Run(StatValueStringVsHero).WithFontOptions(VsHeroFont).WithForegroundOpacity(_opacityAutoVsHero));
                    if (ShowVsHeroOpportunities)
                        tb.Inlines.Add(new Run((ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? "(" : null) + OpportunitiesVsHero.ToString(CultureInfo.InvariantCulture) + (ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? ")" : null)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(_opacityAutoVsHero));

                    tb.Inlines.Add(new Run(")").WithFontOptions(Font).WithForegroundOpacity(_opacityAutoVsHero));
                }
            }
            return tb;
        }

        /// <summary>
        /// Fixing LineHeight to the font size with BlockLineHeight makes the line height follow the
        /// main font instead of the mix of run sizes.
        /// </summary>
        public override FrameworkElement GetRootView()
        {
            var tb = new TextBlock();

            UpdateRootView(tb);
            tb.LineHeight = Font.FontSize;
            tb.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            return SetProperties(tb);
        }

        /// <summary>
        /// A hover popup for the assigned popup comes first when it is not set to open on click.
        /// Otherwise, unless the cell depends on restrictions or the default popup is hidden for
        /// assigned popups, the stat popup is used when there are opportunities, else the filter
        /// description. A click popup may be attached as well.
        /// </summary>
        public void AssignPopup(FrameworkElement element)
        {
            if (_statCellContent.IsPopupAssigned && _statCellContent.AssignedPopupId != 0 && !ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
                new PopupTreeController(element, GetAssignedPopupWindow,
                    ConfigStatsPopupGeneral.HoverDelay(_statisticsViewContext.IsHud));
            else if (!_isFilterDependantOnRestrictedParams && !(_statCellContent.AssignedPopupId != 0 && ConfigStatsPopupGeneral.I.HideDefaultPopupIfAssigned))
            {
                // Opportunities is 0 when the sample is empty, so the description is shown instead
                // of an empty stat popup.
                if (Opportunities != 0)
                    new PopupTreeController(element, GetFilterStatPopupWindow,
                        ConfigStatsPopupGeneral.HoverDelay(_statisticsViewContext.IsHud));
                else if (_filter != null)
                    new PopupTreeController(element, GetFilterDescriptionPopupWindow,
                        ConfigStatsPopupGeneral.HoverDelay(_statisticsViewContext.IsHud));
            }

            // The click popup gets a cloned context marked non-HUD and as an assigned popup.
            if (_statCellContent.IsPopupAssigned && _statCellContent.AssignedPopupId != 0 && ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
                StatsTableCellPopupHelper.AssignPopupOnClick(
                    element,
                    _statCellContent.AssignedPopupId,
                    _statisticsViewData,
                    _statisticsViewContext.Clone(c => c.IsHud = false, c => c.IsAssignedPopup = true));
        }

        /// <summary>
        /// Recolors both fonts from the dependency stat using the full range list, with no
        /// two-range cut, and requests a redraw only when the new color differs from either font.
        /// </summary>
        public void OnColoraDependancyFilterDataChanged()
        {
            var color = ColorRangesHelper.GetColor(_statCellContent.ColorRanges, _statisticsViewData.GameTypeStatData?.GetStatData(_statCellContent.ColorRangesDependancyId)?.StatValueDouble());
            if (color == null) return;
            if (color != Font.Foreground || color != VsHeroFont?.Foreground)
            {
                Font.Foreground = color;
                if (VsHeroFont != null)
                    VsHeroFont.Foreground = color;
                RequiresUpdate = true;
            }
        }

        /// <summary>
        /// Reruns Update; if the view data lacks StatData, a clone holding this entity's stat data
        /// is passed, and Update stores that clone, so later calls pass it on unchanged.
        /// </summary>
        public void OnFilterDataChanged()
        {
            Update(_statCellContent, _statisticsViewData.StatData == null ? _statisticsViewData.Clone().WithStatData(_statisticsViewData.GameTypeStatData.GetStatData(_statCellContent.EntityId)) : _statisticsViewData, _statisticsViewContext);
            RequiresUpdate = true;
        }

        /// <summary>
        /// Gives text such as "25 30h[name]", or "30h[name]" under substitution, with "null" when
        /// there is no filter.
        /// </summary>
        public override string ToString()
        {
            string res = StatValueString + " " + ((ShowVsHeroStatValue) ? (StatValueStringVsHero + "h") : null);
            if (SubstituteByVsHero)
                res = StatValueStringVsHero + "h";
            res += "[" + (_filter != null ? _filter.Name : "null") + "]";
            return res;
        }

        #endregion

        #region privates

        /// <summary>
        /// Each popup factory returns null in a HUD when popups are disabled; this one builds the
        /// assigned popup with a cloned context set as non-HUD and as an assigned popup.
        /// </summary>
        private Window GetAssignedPopupWindow()
        {
            if (_statisticsViewContext.IsHud && ConfigHudGeneral.I.DisablePopups)
                return null;
            return StatsTableCellPopupHelper.GetAssignedPopupWindow(
                _statCellContent.AssignedPopupId,
                _statisticsViewData,
                _statisticsViewContext.Clone().Do(c =>
                {
                    c.IsHud = false;
                    c.IsAssignedPopup = true;
                }));
        }

        /// <summary>
        /// The stat popup gets cloned view data holding the stat data for this cell's entity and a
        /// non-HUD context.
        /// </summary>
        private Window GetFilterStatPopupWindow()
        {
            if (_statisticsViewContext.IsHud && ConfigHudGeneral.I.DisablePopups)
                return null;
            return StatsTableCellPopupHelper.GetFilterStatPopupWindow(
                _statCellContent,
                _statisticsViewData.Clone().WithStatData(_statisticsViewData.GameTypeStatData.GetStatData(_statCellContent.EntityId)),
                _statisticsViewContext.Clone(c => c.IsHud = false));
        }

        /// <summary>
        /// The description window can be moved with either mouse button and closes on right click.
        /// </summary>
        private Window GetFilterDescriptionPopupWindow()
        {
            if (_statisticsViewContext.IsHud && ConfigHudGeneral.I.DisablePopups)
                return null;
            return PopupWindow.Create(_filter.GetDescriptionView(true))
                .ToMoveWindowByLeftMouse(true)
                .ToMoveByRightMouse(true)
                .ToCloseOnRightClick(true, (Func<bool>) null);
        }

        #endregion

        #region statics

        /// <summary>
        /// The arguments come as col, row but the private constructor takes row, col; spans become
        /// inclusive end corners, e.g. row 1, rowSpan 2 gives _mainRow 2. Update runs before the
        /// subscriptions.
        /// </summary>
        public FilterCellContentViewLogical(
            [NotNull] StatCellContent statCellContent,
            [NotNull] StatisticsViewData data,
            [NotNull] StatisticsViewContext context,
            int col, int row,
            int colSpan, int rowSpan
            ) : this(statCellContent.EntityId.GetEntity<Filter>(), row, col, row + rowSpan - 1, col + colSpan - 1)
        {
            Update(statCellContent, data, context);

            // Changes to this cell's own entity rerun the whole Update; changes to the dependency
            // entity only recolor.
            context.FilterStatDataEventAggregator?.Subscribe(statCellContent.EntityId, data.Player, data.GameTypeOption?.GameType, x => OnFilterDataChanged());
            if (statCellContent.ColorRangesDependancyId != 0)
                context.FilterStatDataEventAggregator?.Subscribe(statCellContent.ColorRangesDependancyId, data.Player, data.GameTypeOption?.GameType, x => OnColoraDependancyFilterDataChanged());
        }

        /// <summary>
        /// Stores only the filter and coordinates; every other piece of state comes from Update.
        /// </summary>
        private FilterCellContentViewLogical(
            [NotNull] Filter filter,
            int row, int col,
            int mainRow, int mainCol
            )
        {
            _filter = filter;
            _row = row;
            _col = col;
            _mainRow = mainRow;
            _mainCol = mainCol;
        }

        #endregion
    }
}
