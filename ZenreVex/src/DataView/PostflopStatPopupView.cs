/*
 * Builds the popup for a postflop stat. It stacks the general stat rows and the next-action rows,
 * a postflop diagram chart, an "Action Profit" expander for postflop hand groups, then "Bet
 * Sizing" and "Boards" expanders, in the order the constructor calls them. Each bet-sizing or
 * board row shows a title, the stat value with a hover diagram limited to that sizing or board
 * group, a small action-profit chart, and hero's next actions as fold/call/raise and bet/check
 * values. Every diagram query receives the same `_df` flag, which the constructor computes before
 * any section is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MaterialDalronexDesign;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class PostflopStatPopupView: StatPopupView
    {
        /// <summary>
        /// Static brush shared by every popup instance for the thin separators between bet-sizing
        /// rows.
        /// </summary>
        public static Brush SeparatorBrush = "#26ffffff".ToBrush();
        /// <summary>
        /// Set once in the constructor and passed as the last argument to every
        /// `GetPostlopDiagramDataProxy` call, so the main grid and each hover diagram apply the
        /// same exclusion.
        /// </summary>
        readonly bool _df;
        /// <summary>
        /// Passed unchanged to each row's hover diagram as its context-menu mode.
        /// </summary>
        readonly int _contextMenuMode;

        /// <summary>
        /// The stat's values and next actions, its postflop diagram, the action profit of its
        /// groups, its bet sizes and its boards.
        /// </summary>
        public PostflopStatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context, Filter customFilter = null)
            : base(filterId, data, context, customFilter)
        {
            // Hands that faced a raise or bet afterwards are left out as the diagram settings say,
            // never from hero's own statistics.
            _df = (Context.IsRangeResearchReport ? ConfigPostflopDiagram.I.ExcludeIfFacedRaiseOrBetInRangeResearch : ConfigPostflopDiagram.I.ExcludeIfFacedRaiseOrBetInHudPopups) && !Context.IsHerosStatistics;

            // `AddGeneralStats` returns its grid and the first free row, and `AddNextVillActions`
            // continues in that grid at that row, so these two calls must stay in this order.
            Grid grid = AddGeneralStats(out int nextRow);
            AddNextVillActions(grid, nextRow);
            this.AddChild(GetChart()).WithMargin(top: 8);

            // The null predicate adds no row restriction here, unlike the bet-sizing and board
            // queries. The third argument is false only in a range research report. A null result
            // leaves out the whole Action Profit section.
            PostflopDiagramDataProxy pocketData = Data.StatData.GetPostlopDiagramDataProxy(Filter, null, !Context.IsRangeResearchReport, _df);
            if (pocketData != null)
            {
                // The group ids are resolved to entities here; any null entries are dropped later
                // by `NotNull` in `MakePocketGrid`.
                List<FilterGroup> groups = Filter.GetPostflopGroupsIds().GetEntities<FilterGroup>().ToList();
                // Four auto-width columns hold the groups, with strong groups starting at column 0
                // and weak groups at column 2.
                this.AddChild(MakePocketGrid(groups, pocketData, new Grid().AddColumns(4, GridLength.Auto, 0)).PackedIntoExpander(GetHeaderTextBlock("Action Profit"))).WithMargin(top: 8);
            }

            MakeBetSizingStatPart();
            MakeBoardsStatPart();
        }

        /// <summary>
        /// Calls both factories and then hands off to the overload that takes the built data and
        /// grid.
        /// </summary>
        Grid MakePocketGrid(List<FilterGroup> postflopGroups, Func<PostflopDiagramDataProxy> getDataProxy, Func<Grid> getGridFunc, int maxCols = 0)
        {
            var pocketData = getDataProxy();
            var grid = getGridFunc();
            return MakePocketGrid(postflopGroups, pocketData, grid, maxCols);
        }
        /// <summary>
        /// Lays out strong and weak groups side by side, each with its own row counter that starts
        /// at `maxCols`. For example, with `maxCols` 0, three strong groups with hands and one weak
        /// group fill strong rows 0–2 and weak row 0. A group with no cell data or with no hit
        /// hands takes no row.
        /// </summary>
        Grid MakePocketGrid(List<FilterGroup> postflopGroups, PostflopDiagramDataProxy pocketData, Grid grid, int maxCols = 0)
        {
            var rwStrong = maxCols;
            var rwWeak = maxCols;
            foreach (var group in postflopGroups.NotNull().Where(x => !x.IsWeak))
            {
                var cellData = pocketData.GetCellDataProxy(group.Id);
                if (cellData != null && cellData.ListHitedHandsIds.Count > 0)
                {
                    AddActionProfitDetail(group.Abbreviation, cellData.ActionProfitAverage, grid, 0, rwStrong);
                    rwStrong++;
                }
            }
            foreach (var group in postflopGroups.NotNull().Where(x => x.IsWeak))
            {
                var cellData = pocketData.GetCellDataProxy(group.Id);
                if (cellData != null && cellData.ListHitedHandsIds.Count > 0)
                {
                    AddActionProfitDetail(group.Abbreviation, cellData.ActionProfitAverage, grid, 2, rwWeak);
                    rwWeak++;
                }
            }
            return grid;
        }

        void MakeBetSizingStatPart()
        {
            var isHeaderAdded = false;
            var rw = 0;
            var shown = 0;

            // Both guards return before any control is created, so the section is missing entirely
            // when there are no options or no data.
            var betSizingOptions = Filter.GetBetSizingOptions();
            if (betSizingOptions.Count == 0)
                return;

            if (Data.StatData.BetSizingDataSet == null || Data.StatData.BetSizingDataSet.Datas.Length == 0)
                return;

            var grid = new Grid().AddColumns(5, GridLength.Auto, 0);

            foreach (var betSizingOption in betSizingOptions)
            {
                var statVal = Data.StatData.BetSizingDataSet.GetStatValue(betSizingOption.IdShort);

                // An option with zero cases gets no row.
                if (statVal.Cases == 0)
                    continue;

                // The expander is added lazily at the first option with cases, so the section is
                // absent when every option is empty. Its open or closed state is saved in the
                // popup config under the given key.
                if (!isHeaderAdded)
                {
                    this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Bet Sizing")).SaveExpansionState(ConfigPopupsOnStats.I, "IsBetSizingsExpanded")).WithMargin(top: 8);
                    isHeaderAdded = true;
                }

                // `rw` counts grid rows, including separators, while `shown` counts the options
                // drawn. With restrictions applied, three options use rows 0, 2 and 4, with
                // separators in rows 1 and 3. Without restrictions there are no separators, and
                // the options use rows 0, 1 and 2.
                if (shown != 0 && Context.IsRestrictionsApplied)
                {
                    grid.AddRows(1);
                    grid.AddChild(new Separator
                    {
                        Height = 1,
                        Background = SeparatorBrush
                    }.WithMargin(0, 4, 0, 4), 0, rw, 0, 5);
                    rw++;
                }
                shown++;

                grid.AddRows(1);
                grid.AddChild(TitleTextBlock(betSizingOption.Description), 0, rw).AlignLeftCenter();
                var valueTextBlock = grid.AddChild(StatTextBlock(statVal.ValueString, statVal.Opps), 1, rw).AlignLeftCenter();
                valueTextBlock.WithMargin(left: 8);
                // The hover diagram is limited to hands whose bet sizing id matches this option.
                valueTextBlock.WithPostflopDigramOnHover(
                    Data.StatData.GetPostlopDiagramDataProxy(Filter, x => x.BetSizingId == betSizingOption.IdShort,
                        !Context.IsRangeResearchReport, this._df), Context,
                    new SingleFocusedPlayerProvider(Data.Player), Context.NoteGroups, this._contextMenuMode);
                // The sizing id goes into the chart's mode argument, and the board group id stays
                // 0.
                var actionProfitChart = grid.AddChild(GetChart(false, betSizingOption.IdShort, 0), 2, rw);
                actionProfitChart.WithMargin(left: 16);
                var nextHerosActionsStatData = Data.StatData.BetSizingDataSet.GetNexHerosAction(betSizingOption.IdShort);
                // Without opportunities, columns 3 and 4 stay empty for this row. The FCR cell
                // takes its opportunity count from the folds value, and the BX cell takes its
                // count from the checks value.
                if (nextHerosActionsStatData != null && nextHerosActionsStatData.HasOpps)
                {
                    var fcrText = $"{nextHerosActionsStatData.HeroFoldsValue.ValueString}/{nextHerosActionsStatData.HeroCallsValue.ValueString}/{nextHerosActionsStatData.HeroRaisesValue.ValueString}";
                    var textBlock1 = grid.AddChild(StatTextBlock("→ FCR",fcrText, nextHerosActionsStatData.HeroFoldsValue.Opps), 3, rw);
                    textBlock1.WithMargin(left: 8);
                    var bxText = $"{nextHerosActionsStatData.HeroBetsValue.ValueString}/{nextHerosActionsStatData.HeroChecksValue.ValueString}";
                    var textBlock2 = grid.AddChild(StatTextBlock("BX", bxText, nextHerosActionsStatData.HeroChecksValue.Opps), 4, rw);
                    textBlock2.WithMargin(left: 16);
                }
                rw++;
            }
        }

        /// <summary>
        /// Unlike the bet-sizing part, this adds the expander as soon as any board group id exists,
        /// so it can end up with no rows.
        /// </summary>
        void MakeBoardsStatPart()
        {
            var boardGroupIds = Filter.GetBoardGroupIds();
            if (boardGroupIds.Count == 0)
                return;
            Grid grid;
            var rw = 0;
            grid = new Grid().AddColumns(5, GridLength.Auto, 0);
            this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Boards")).SaveExpansionState(ConfigPopupsOnStats.I, "IsBoardsExpanded")).WithMargin(top: 8);
            for (int i = 0; i < boardGroupIds.Count; i++)
            {
                // Ids that do not resolve to a group are skipped, and `rw` advances only for drawn
                // rows.
                var boardGroup = boardGroupIds[i].GetEntity<FilterGroup>();
                if (boardGroup != null)
                {
                    // A missing entry is replaced by a fresh `BoardGroupStatData`, so it goes
                    // through the same empty-value check as a present one.
                    var boardStatData = Data.StatData.GetBoardGroupStatData(boardGroup.ShortId) ?? new BoardGroupStatData();
                    var statVal = boardStatData.StatValue;

                    var withoutData = statVal.Value == null || statVal.Cases == 0;
                    if (withoutData)
                        continue;

                    grid.AddRows(1);
                    grid.AddChild(TitleTextBlock(boardGroup.Abbreviation), 0, rw).AlignLeftCenter();
                    var valueTextBlock = grid.AddChild(StatTextBlock(statVal.ValueString, statVal.Opps), 1, rw).AlignLeftCenter();
                    valueTextBlock.WithMargin(left: 8);
                    valueTextBlock.WithPostflopDigramOnHover(
                        Data.StatData.GetPostlopDiagramDataProxy(Filter, x => x.BoardGroupId == boardGroup.ShortId,
                            !Context.IsRangeResearchReport, this._df), Context,
                        new SingleFocusedPlayerProvider(Data.Player), Context.NoteGroups, this._contextMenuMode);
                    // This is the reverse of the bet-sizing chart: mode 0, with the board group id
                    // passed as the last argument.
                    var actionProfitChart = grid.AddChild(GetChart(false, 0, boardGroup.ShortId), 2, rw);
                    actionProfitChart.WithMargin(left: 16);

                    var nextHerosActionsStatData = boardStatData.NextHerosActionsStatData;
                    if (nextHerosActionsStatData != null && nextHerosActionsStatData.HasOpps)
                    {
                        var fcrText = $"{nextHerosActionsStatData.HeroFoldsValue.ValueString}/{nextHerosActionsStatData.HeroCallsValue.ValueString}/{nextHerosActionsStatData.HeroRaisesValue.ValueString}";
                        var textBlock1 = grid.AddChild(StatTextBlock("→ FCR", fcrText, nextHerosActionsStatData.HeroFoldsValue.Opps), 3, rw);
                        textBlock1.WithMargin(left: 8);
                        var bxText = $"{nextHerosActionsStatData.HeroBetsValue.ValueString}/{nextHerosActionsStatData.HeroChecksValue.ValueString}";
                        var textBlock2 = grid.AddChild(StatTextBlock("BX", bxText, nextHerosActionsStatData.HeroChecksValue.Opps), 4, rw);
                        textBlock2.WithMargin(left: 16);
                    }
                    rw++;
                }
            }
        }

        /// <summary>
        /// The cell content always carries the popup's own `FilterId`. The `filterId` parameter is
        /// a separate value handed to the diagram alongside `mode`. The width is fixed at 300, and
        /// the height is forced to 20 only when restrictions are not applied.
        /// </summary>
        FrameworkElement GetChart(bool isSmall = false, int mode = 0, int filterId = 0)
        {
            var rootView = new PostflopDiagramViewLogical(
                new PostflopDiagramCellContent {FilterId = FilterId}, Data, Context, isSmall, mode, filterId).GetRootView();
            rootView.Width = 300;
            if (!Context.IsRestrictionsApplied)
                rootView.Height = 20;
            return rootView;
        }

    }
}
