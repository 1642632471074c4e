/*
 * Builds a popup grid of two columns and two rows. The filter's name sits on the top row, the
 * diagram's groups are stacked in the lower left, and a swappable ContentControl holding a hand
 * list is in the lower right. Each group row's mouse handlers share that one handsHost and replace
 * its content with the hands of the hovered group. Leaving a row only clears its highlight, so the
 * list keeps showing the last group hovered until another row is entered.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The popup of a postflop diagram: the filter's name, every group of the diagram with its
    /// hands and their percent of the diagram's hands, and beside them a hand list, at first of
    /// the given hands; pointing at a group lists its hands instead. A listed hand is seen from
    /// hero in hero's statistics, otherwise from the player the provider picks.
    /// </summary>
    public class PostflopDiagramLargeView : Grid
    {
        /// <summary>
        /// Title grey is used for the count and percent text, light text for the abbreviation, and
        /// a translucent white for the hover highlight.
        /// </summary>
        private static readonly Brush TitleForeground = "#FF7F7F7F".ToBrush();
        private static readonly Brush TextForeground = "#FFF0F0F0".ToBrush();
        private static readonly Brush HoverBackground = "#26FFFFFF".ToBrush();

        private readonly PostflopDiagramDataProxy dataProxy;
        private readonly IFocusedPlayerProvider focusedPlayerProvider;
        private readonly IEnumerable<NoteGroup> noteGroups;
        private readonly StatisticsViewContext context;
        /// <summary>
        /// This is shared by every group row's MouseEnter handler; each one replaces its Content
        /// with a new list.
        /// </summary>
        private readonly ContentControl handsHost = new ContentControl();

        public PostflopDiagramLargeView(PostflopDiagramDataProxy dataProxy, IFocusedPlayerProvider focusedPlayerProvider, IEnumerable<NoteGroup> noteGroups, StatisticsViewContext context, int filterId, IEnumerable<HandViewProps> hands)
        {
            this.dataProxy = dataProxy;
            this.focusedPlayerProvider = focusedPlayerProvider;
            this.noteGroups = noteGroups;
            this.context = context;

            this.AddColumns(2, GridLength.Auto);
            this.AddRows(2);
            // If no Filter entity has this id, the name is null and the title stays empty.
            this.AddChild(new TextBlock { Text = filterId.GetEntity<Filter>()?.Name, FontWeight = FontWeights.Bold, Foreground = TextForeground }, 0, 0, 0, 2);

            var groupsPanel = new StackPanel();
            // A null proxy gives a total of zero and no group rows. Because of that, the handler
            // below that calls dataProxy is never attached when the proxy is null.
            int totalHands = dataProxy?.TotalHands ?? 0;
            // Cells that hit no hands are skipped, so every row shown has a count above zero.
            foreach (PostflopDiagramCellDataProxy cell in dataProxy?.ListCellDataProxies.Where(x => x.HitedHandsCount > 0) ?? Enumerable.Empty<PostflopDiagramCellDataProxy>())
                groupsPanel.Children.Add(CreateGroupRow(cell, totalHands));
            this.AddChild(groupsPanel, 0, 1).WithMargin(top: 8);

            // The list starts with the hands passed in, until a group row is hovered.
            handsHost.Content = HandListView.Create(hands).RestrictHeight();
            this.AddChild(handsHost, 1, 1).WithMargin(left: 16, top: 8);
        }

        private FrameworkElement CreateGroupRow(PostflopDiagramCellDataProxy cell, int totalHands)
        {
            FilterGroup group = cell.FilterGroup;
            var text = new TextBlock { Padding = new Thickness(4, 2, 4, 2) };
            // A cell without a FilterGroup gets a grey marker and an empty abbreviation.
            text.Inlines.Add(new Run("■ ") { Foreground = (group?.Color ?? "#FF808080").ToBrush() });
            text.Inlines.Add(new Run(group?.Abbreviation) { Foreground = TextForeground });
            // The percent is the cell's hits over all the diagram's hands, rounded and formatted
            // with the invariant culture. For example, 5 of 30 is 16.67, shown as " 5 (17%)". A
            // zero total shows 0% rather than dividing by zero.
            text.Inlines.Add(new Run(string.Format(CultureInfo.InvariantCulture, " {0} ({1}%)", cell.HitedHandsCount, totalHands == 0 ? 0 : (int)System.Math.Round(cell.HitedHandsCount * 100d / totalHands))) { Foreground = TitleForeground });
            text.MouseEnter += (s, e) =>
            {
                text.Background = HoverBackground;
                // A new list is built on every entry. In hero's statistics mode each hand is shown
                // from hero's configured nickname; otherwise it is shown from the player the focus
                // provider returns for that hand.
                handsHost.Content = HandListView.Create(dataProxy.GetHandsForGroup(cell.FilterGroupId).Select(x => HandViewProps.Create(x.Hand)
                    .Player(context.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : focusedPlayerProvider.GetPlayerInFocus(x.Hand))
                    .Group(x.Group)
                    .NoteGroups(noteGroups)
                    .Build())).RestrictHeight();
            };
            // The hand list is not restored here, only the background.
            text.MouseLeave += (s, e) => text.Background = null;
            return text;
        }
    }
}
