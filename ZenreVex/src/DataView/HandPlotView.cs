/*
 * Builds a WPF grid that lays out one poker hand: a header, one view per street, a showdown view
 * and a row of three buttons. The constructor fills the grid once from the HandPlotInfo and
 * HandPlotOptions it keeps. In the collapsed layout the streets are stacked in rows, and in the
 * expanded layout they sit side by side in columns; PopulateHandPlot picks between them from
 * HandPlotOptions.IsExpandedView. Every rebuild clears rows, columns and children first, so the
 * two layouts never mix. Child views receive this instance as their observer, and a highlighted
 * nickname is written into the shared options before the whole grid is rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common_Net;
using ZenreVex.Common;
using ZenreVex.DataView.Controls;
using ZenreVex.Poker;

using Common;

using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public partial class HandPlotView : Grid, IHandPlotViewStateObserver
    {
        /// <summary>
        /// Public static font presets; they are plain fields, so reassigning one changes what any
        /// later reader of that field gets.
        /// </summary>
        public static FontOptions TextFont = new FontOptions("white", 16);
        public static FontOptions SecondaryTextFont = new FontOptions("#50FFFFFF", 16);
        public static FontOptions CaptionFont = new FontOptions("#656565", 14);
        public static FontOptions HighlightedTextFont = new FontOptions("#31c95a", 16);
        public static FontOptions HighlitedNicknameFont = new FontOptions("#31c95a", 16) { IsUnderlined = true, UnderlineOffset = 3, UnderlineOpacity = 0.3 };
        public static FontOptions WonTextFont = new FontOptions("#31c95a", 14);
        public static FontOptions LostTextFont = new FontOptions("#ff1616", 14);
        public static FontOptions TitleFont = new FontOptions("white", 18) { IsBold = true };
        public static FontOptions ButtonsFont = new FontOptions("#80FFFFFF", 14);

        /// <summary>
        /// Hand data and display options kept for every rebuild; OnPlayerHighlighted also writes
        /// into the options object.
        /// </summary>
        private readonly HandPlotInfo HandPlot;
        private readonly HandPlotOptions HandPlotOptions;
        /// <summary>
        /// Header view from the latest populate call; each rebuild replaces it.
        /// </summary>
        private HandPlotHeaderView Header;

        public bool IsExpandedView = false;

        public HandPlotView(HandPlotInfo handPlot, HandPlotOptions handPlotOptions)
        {
            this.HandPlot = handPlot;
            this.HandPlotOptions = handPlotOptions;
            this.PopulateHandPlot();
        }

        /// <summary>
        /// Resets the grid before choosing a layout, because both populate methods only add rows,
        /// columns and children and would otherwise stack onto the previous content.
        /// </summary>
        private void PopulateHandPlot()
        {
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            Children.Clear();

            if (this.HandPlotOptions.IsExpandedView)
            {
                this.PopuplateExpandedView();
            }
            else
            {
                this.PopuplateCollapsedView();
            }
        }

        public void PopuplateCollapsedView()
        {
            // Three auto rows are added up front, but only row 0 is used, by the header. Each
            // later element appends its own row and takes index Count - 1. With two streets:
            // header row 0, streets rows 3 and 4, showdown row 5, buttons row 6.
            this.AddRowsAutoHeight(3);

            this.Header = new HandPlotHeaderView(this.HandPlot, this.HandPlotOptions, this);
            this.AddChild(this.Header, 0, 0).WithMargin(20, 20, 20, 20);
            this.Header.Populate();

            foreach (var streetInfo in this.HandPlot.StreetInfos)
            {
                this.AddRowAutoHeight();
                var handPlotStreetView = new HandPlotStreetView(streetInfo, this.HandPlotOptions, this.HandPlot, this);
                this.AddChild(handPlotStreetView, 0, this.RowDefinitions.Count - 1);
                handPlotStreetView.Populate();
            }

            var handPlotShowDownView = new HandPlotShowdownView(this.HandPlot, this.HandPlotOptions, this).WithMargin(20, 20, 20, 20);
            this.AddRowAutoHeight();
            this.AddChild(handPlotShowDownView, 0, this.RowDefinitions.Count - 1);
            handPlotShowDownView.Populate();

            this.AddRowAutoHeight();
            Grid buttonsPanel = new Grid().WithMargin(left: 20, bottom: 20, right: 20);
            this.AddChild(buttonsPanel, 0, this.RowDefinitions.Count - 1);

            // The two auto columns size to the first two buttons, and the star column takes the
            // remaining width.
            buttonsPanel.AddColumn(GridUnitType.Auto, 1);
            buttonsPanel.AddColumn(GridUnitType.Auto, 1);
            buttonsPanel.AddColumn(GridUnitType.Star, 1);

            // The link button goes in column 0 and the copy and text buttons in columns 1 and 2,
            // each 8 units to the right of the previous one.
            buttonsPanel.AddChild<HandPlotLinkButton>(new HandPlotLinkButton(this.HandPlot));
            buttonsPanel.AddChild(new HandPlotCopyButton(this.HandPlot), columnNumber: 1).WithMargin(left: 8);
            buttonsPanel.AddChild<HandPlotTextButton>(new HandPlotTextButton(this.HandPlot), columnNumber: 2).WithMargin(left: 8);
        }

        public void PopuplateExpandedView()
        {
            // The expanded view puts the streets side by side, one column each, in the second row;
            // the header, showdown and buttons rows span every column.
            var columnsCount = System.Math.Max(1, this.HandPlot.StreetInfos.Count);
            for (var i = 0; i < columnsCount; i++)
                this.AddColumn();
            this.AddRowsAutoHeight(4);

            this.Header = new HandPlotHeaderView(this.HandPlot, this.HandPlotOptions, this);
            this.AddChild(this.Header, 0, 0, columnSpan: columnsCount).WithMargin(20, 20, 20, 20);
            this.Header.Populate();

            for (var i = 0; i < this.HandPlot.StreetInfos.Count; i++)
            {
                var handPlotStreetView = new HandPlotStreetView(this.HandPlot.StreetInfos[i], this.HandPlotOptions, this.HandPlot, this);
                this.AddChild(handPlotStreetView, i, 1);
                handPlotStreetView.Populate();
            }

            var handPlotShowDownView = new HandPlotShowdownView(this.HandPlot, this.HandPlotOptions, this).WithMargin(20, 20, 20, 20);
            this.AddChild(handPlotShowDownView, 0, 2, columnSpan: columnsCount);
            handPlotShowDownView.Populate();

            Grid buttonsPanel = new Grid().WithMargin(left: 20, bottom: 20, right: 20);
            this.AddChild(buttonsPanel, 0, 3, columnSpan: columnsCount);

            buttonsPanel.AddColumn(GridUnitType.Auto, 1);
            buttonsPanel.AddColumn(GridUnitType.Auto, 1);
            buttonsPanel.AddColumn(GridUnitType.Star, 1);

            buttonsPanel.AddChild<HandPlotLinkButton>(new HandPlotLinkButton(this.HandPlot));
            buttonsPanel.AddChild(new HandPlotCopyButton(this.HandPlot), columnNumber: 1).WithMargin(left: 8);
            buttonsPanel.AddChild<HandPlotTextButton>(new HandPlotTextButton(this.HandPlot), columnNumber: 2).WithMargin(left: 8);
        }

        /// <summary>
        /// Rebuilds in collapsed layout without changing HandPlotOptions.IsExpandedView, so a later
        /// PopulateHandPlot call, such as from OnPlayerHighlighted, takes the layout from the
        /// options again.
        /// </summary>
        public void SwitchToCollapsedView()
        {
            this.RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            this.Children.Clear();

            this.PopuplateCollapsedView();
        }

        public void SwitchToExpandedView()
        {
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();
            this.Children.Clear();

            this.PopuplateExpandedView();
        }

        /// <summary>
        /// Parses the card string with GetCards and delegates to the list overload.
        /// </summary>
        public static FrameworkElement CreateCardsView(string cards)
        {
            return CreateCardsView(cards.GetCards());
        }

        public static FrameworkElement CreateCardsView(List<Card> cards)
        {
            var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
            // The first card gets no left margin and every other card a 5-unit gap. First() is
            // evaluated only per element, so an empty list yields an empty panel. Cards are
            // compared with ==, so the gap depends on Card's equality.
            stackPanel.WithChildren(cards.Select(x => new CardView(x) { CardWidth = 22 }.WithMargin(cards.First() == x ? 0 : 5, 0, 0, 0)).ToArray());

            return stackPanel;
        }

        /// <summary>
        /// Stores the nickname in the shared options and rebuilds the whole grid, so every header,
        /// street and showdown view is recreated and can read the new highlight.
        /// </summary>
        public void OnPlayerHighlighted(string nickname)
        {
            this.HandPlotOptions.HighlightedPlayer = nickname;
            this.PopulateHandPlot();
        }
    }
}
