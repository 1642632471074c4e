/*
 * Builds a preflop stat popup by adding sections to the base popup in the order the constructor
 * calls them: the general stats, the next villain actions, the preflop diagrams, then bet sizing.
 * The general-stats grid and its next free row are passed on so that the villain-actions line
 * fills that row. One diagram is shown, or two side by side when both alternative-range config
 * flags are on. The bet sizing section appears only when at least one option has cases.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using MaterialDalronexDesign;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class PreflopStatPopupView : StatPopupView
    {
        /// <summary>
        /// The stat's values and next actions, its preflop diagrams and its bet sizes.
        /// </summary>
        public PreflopStatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context, Filter customFilter = null)
            : base(filterId, data, context, customFilter)
        {
            // nextRow is the first row after the general stats, and the villain-actions line is
            // written into that row of the same grid.
            Grid grid = AddGeneralStats(out int nextRow);
            AddNextVillainActionsConsideringLimpFilter(grid, nextRow);
            // The returned element is not used, because the method already adds the diagrams to
            // this view.
            GetPreflopDiagramsRoot();
            AddBetSizing();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FrameworkElement GetPreflopDiagramsRoot()
        {
            var options = new PreflopDiagramOptions { SizeId = PreflopDiagramAllowedSizes.GetMaxSize().Id, FilterId = FilterId };
            // With both flags set, the two diagrams differ only in their last constructor
            // argument. Otherwise one diagram is built with the default arguments.
            if (ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo && ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo)
            {
                return StackPanelExtensions.AddHorizontalStackPanel(this).WithChildren(
                    new PreflopDiagramViewLogical(options, Data, Context, false, 0, true).GetRootView().PackIntoClippingBorder(3),
                    new PreflopDiagramViewLogical(options, Data, Context, false, 0, false).GetRootView().PackIntoClippingBorder(3).WithMargin(left: 16)).AlignToLeft().WithMargin(top: 8);
            }

            return this.AddChild(new PreflopDiagramViewLogical(options, Data, Context).GetRootView().PackIntoClippingBorder(3).WithMargin(top: 8).AlignToLeft());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddNextVillainActionsConsideringLimpFilter(Grid grid, int row)
        {
            // The limp-specific line is used only for filters made of preflop call actions alone.
            // Any other filter gets the general next villain actions.
            if (!Filter.ContainsOnlyPreflopCallActions())
            {
                AddNextVillActions(grid, row);
                return;
            }
            NextActionStatDataSet nextActionStatDataSet = Data.StatData.NextActionsStatDatas;
            // The code also falls back when there is no next-action data or no villain bet/check
            // opportunities.
            if (nextActionStatDataSet == null || !nextActionStatDataSet.HasVillBetCheckOpps)
            {
                AddNextVillActions(grid, row);
                return;
            }
            grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);
            grid.AddChild(TitleTextBlock("RX"), 1, row).WithMargin(left: 16);
            // Shows the raise and check values joined by a slash, such as "12/88", with the
            // against-limp opportunities as the sample size.
            grid.AddChild(StatTextBlock($"{nextActionStatDataSet.NextVillOnBBRaiseAgainstLimp.ValueString}/{nextActionStatDataSet.NextVillOnBBCheckAgainstLimp.ValueString}", nextActionStatDataSet.NextVillOnBBAgainstLimpOpps), 2, row);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddBetSizing()
        {
            List<BetSizingOption> betSizingOptions = Filter.GetBetSizingOptions();
            // With no bet sizing options, the popup gets no bet sizing section.
            if (betSizingOptions.Count == 0)
            {
                return;
            }
            Grid grid = new Grid().AddColumns(4);
            bool expanderAdded = false;
            int row = 0;
            if (Data.StatData.BetSizingDataSet == null)
            {
                return;
            }
            for (int i = 0; i < betSizingOptions.Count; i++)
            {
                BetSizingOption betSizingOption = betSizingOptions[i];
                StatValue statValue = Data.StatData.BetSizingDataSet.GetStatValue(betSizingOption.IdShort);
                // Options with zero cases are skipped and use no grid row. If every option is
                // skipped, the expander is never added.
                if (statValue.Cases == 0)
                {
                    continue;
                }
                // The expander is added on the first option that has cases. Rows added to the same
                // grid after that still show inside it.
                if (!expanderAdded)
                {
                    // The expanded or collapsed state is saved in the popup config under
                    // "IsBetSizingsExpanded".
                    this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Bet Sizing")).SaveExpansionState(ConfigPopupsOnStats.I, "IsBetSizingsExpanded")).WithMargin(top: 8);
                    expanderAdded = true;
                }
                grid.AddRows(1);
                grid.AddChild(TitleTextBlock(betSizingOption.Description), 0, row).AlignLeftCenter();
                grid.AddChild(StatTextBlock(statValue.ValueString, statValue.Opps), 1, row).AlignLeftCenter().WithMargin(left: 8).WithPreflopDiagramOnHover(new PreflopDiagramOptions(FilterId), Data, Context, false, betSizingOption.IdShort);
                NextHerosActionsStatData nextHerosAction = Data.StatData.BetSizingDataSet.GetNexHerosAction(betSizingOption.IdShort);
                if (nextHerosAction != null)
                {
                    // The fold/call/raise triple uses the fold opportunities as its sample size,
                    // and the bet/check pair below uses the check opportunities.
                    grid.AddChild(StatTextBlock("→ FCR", $"{nextHerosAction.HeroFoldsValue.ValueString}/{nextHerosAction.HeroCallsValue.ValueString}/{nextHerosAction.HeroRaisesValue.ValueString}", nextHerosAction.HeroFoldsValue.Opps), 2, row).WithMargin(left: 8);
                    grid.AddChild(StatTextBlock("BX", $"{nextHerosAction.HeroBetsValue.ValueString}/{nextHerosAction.HeroChecksValue.ValueString}", nextHerosAction.HeroChecksValue.Opps), 3, row).WithMargin(left: 16);
                }
                // The row counter moves only for options that were shown, so the rows stay
                // contiguous.
                row++;
            }
        }
    }
}
