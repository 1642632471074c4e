using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The popup of one filter stat, the base of the preflop and postflop views: the filter's name,
    /// its value, how often the player won and went to showdown, the action profit and the
    /// player's next actions, in a grid the views add their rows to. A stat popup of a
    /// custom-filter range research report has filter id 0 and is given its filter.
    /// </summary>
    public class StatPopupView : StackPanel
    {
        private static readonly Brush TitleForeground = "#FF7F7F7F".ToBrush();
        private static readonly Brush ValueForeground = "#FFF0F0F0".ToBrush();
        private static readonly Brush ProfitForeground = "#FF7CC576".ToBrush();
        private static readonly Brush LossForeground = "#FFE0664E".ToBrush();

        protected readonly int FilterId;
        protected readonly StatisticsViewData Data;
        protected readonly StatisticsViewContext Context;
        protected readonly Filter Filter;

        protected StatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context, Filter customFilter)
        {
            FilterId = filterId;
            Data = data;
            Context = context;
            Filter = filterId.GetEntity<Filter>() ?? customFilter;
        }

        /// <summary>
        /// Adds the name and the grid of the stat's values and returns the grid; its row
        /// nextRow is added empty for the view's next villain actions.
        /// </summary>
        protected Grid AddGeneralStats(out int nextRow)
        {
            this.AddChild(new TextBlock { Text = Filter?.Name, FontSize = 14, FontWeight = FontWeights.Bold, Foreground = ValueForeground });

            StatData statData = Data.StatData;
            Grid grid = new Grid().AddColumns(5, GridLength.Auto, 0);
            int row = 0;
            AddStatRow(grid, ref row, "Value", statData.StatValue);
            if (statData.VsHeroOpps > 0)
                AddStatRow(grid, ref row, "vs Hero", statData.VsHeroStatValue);
            AddStatRow(grid, ref row, "Won Hand", statData.WonHandStatValue);
            AddStatRow(grid, ref row, "Went to SD", statData.WentToSdStatValue);
            AddStatRow(grid, ref row, "Won at SD", statData.WonAtSdStatValue);
            AddActionProfitDetail("Action Profit", statData.ActionProfitAverage, grid, 0, row++);

            NextHerosActionsStatData nextHerosActions = statData.NextActionsStatDatas?.NextHerosActions;
            if (nextHerosActions != null && nextHerosActions.HasOpps)
            {
                grid.AddRows(1);
                grid.AddChild(TitleTextBlock("Next Hero Actions"), 0, row);
                grid.AddChild(TitleTextBlock("FCR"), 1, row).WithMargin(left: 16);
                grid.AddChild(StatTextBlock($"{nextHerosActions.HeroFoldsValue.ValueString}/{nextHerosActions.HeroCallsValue.ValueString}/{nextHerosActions.HeroRaisesValue.ValueString}", nextHerosActions.HeroFoldsValue.Opps), 2, row);
                grid.AddChild(TitleTextBlock("BX"), 3, row).WithMargin(left: 16);
                grid.AddChild(StatTextBlock($"{nextHerosActions.HeroBetsValue.ValueString}/{nextHerosActions.HeroChecksValue.ValueString}", nextHerosActions.HeroChecksValue.Opps), 4, row);
                row++;
            }

            grid.AddRows(1);
            nextRow = row;
            this.AddChild(grid).WithMargin(top: 8);
            return grid;
        }

        private void AddStatRow(Grid grid, ref int row, string title, StatValue value)
        {
            grid.AddRows(1);
            grid.AddChild(TitleTextBlock(title), 0, row);
            grid.AddChild(StatTextBlock(value.ValueString, value.Opps), 1, row).WithMargin(left: 16);
            row++;
        }

        /// <summary>
        /// What the villains did after the player's action: fold, call or raise and, where they
        /// could check, bet or check; nothing when it was not counted.
        /// </summary>
        protected void AddNextVillActions(Grid grid, int row)
        {
            NextHerosActionsStatData nextVillainsActions = Data.StatData.NextActionsStatDatas?.NextVillainsActions;
            if (nextVillainsActions == null || !nextVillainsActions.HasOpps)
                return;

            grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);
            grid.AddChild(TitleTextBlock("FCR"), 1, row).WithMargin(left: 16);
            grid.AddChild(StatTextBlock($"{nextVillainsActions.HeroFoldsValue.ValueString}/{nextVillainsActions.HeroCallsValue.ValueString}/{nextVillainsActions.HeroRaisesValue.ValueString}", nextVillainsActions.HeroFoldsValue.Opps), 2, row);
            if (nextVillainsActions.CheckOpps > 0 || nextVillainsActions.BetOpps > 0)
            {
                grid.AddChild(TitleTextBlock("BX"), 3, row).WithMargin(left: 16);
                grid.AddChild(StatTextBlock($"{nextVillainsActions.HeroBetsValue.ValueString}/{nextVillainsActions.HeroChecksValue.ValueString}", nextVillainsActions.HeroChecksValue.Opps), 4, row);
            }
        }

        /// <summary>
        /// The title in column and the profit, signed and coloured, in the next column of row,
        /// which is added when the grid does not have it yet.
        /// </summary>
        protected void AddActionProfitDetail(string title, float value, Grid grid, int column, int row)
        {
            while (grid.RowDefinitions.Count <= row)
                grid.AddRows(1);

            grid.AddChild(TitleTextBlock(title), column, row);
            grid.AddChild(new TextBlock
            {
                Text = value.ToString("+0.00;-0.00;0", CultureInfo.InvariantCulture),
                Foreground = value > 0 ? ProfitForeground : value < 0 ? LossForeground : ValueForeground
            }, column + 1, row).WithMargin(left: 16);
        }

        protected TextBlock TitleTextBlock(string text)
        {
            return new TextBlock { Text = text, Foreground = TitleForeground, VerticalAlignment = VerticalAlignment.Center };
        }

        protected TextBlock StatTextBlock(string value, int opps)
        {
            return StatTextBlock(null, value, opps);
        }

        /// <summary>
        /// "title value (opps)", the title and the opportunities greyed.
        /// </summary>
        protected TextBlock StatTextBlock(string title, string value, int opps)
        {
            var textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            if (title != null)
                textBlock.Inlines.Add(new Run(title + " ") { Foreground = TitleForeground });
            textBlock.Inlines.Add(new Run(value) { Foreground = ValueForeground });
            textBlock.Inlines.Add(new Run(" (" + opps.ToString(CultureInfo.InvariantCulture) + ")") { Foreground = TitleForeground });
            return textBlock;
        }

        protected TextBlock GetHeaderTextBlock(string text)
        {
            return new TextBlock { Text = text, FontWeight = FontWeights.Bold, Foreground = ValueForeground };
        }
    }
}
