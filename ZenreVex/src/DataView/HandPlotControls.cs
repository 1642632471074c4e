/*
 * Buttons and a panel for a hand's plot. The link button posts the hand history through
 * HandPostService and opens the link it returns, showing a spinner meanwhile. The text button
 * shows the history and copies it to the clipboard. The showdown panel lays out each player's
 * result in a two-column grid, and clicking a player who is not highlighted reports him to the
 * given observer.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common;
using Common.Extensions;
using Common.Helpers;
using ZenreVex.Common;
using ZenreVex.DataView.Classes;
using ZenreVex.Poker;
using ZenreVex.Properties;
using ZenreVex.Replayer;
using MaterialDalronexDesign;
using AutomationProperties = System.Windows.Automation.AutomationProperties;

namespace ZenreVex.DataView
{
    public class HandPlotLinkButton : Button
    {
        private readonly HandPlotInfo hand;
        private Thickness storedMargin;
        private bool isPosting;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandPlotLinkButton(HandPlotInfo hand)
        {
            this.hand = hand;
            Background = Brushes.White;
            Padding = new Thickness(12, 6, 12, 6);
            // This runs the setter's idle branch, which builds the icon-and-text content the
            // button starts with.
            IsPosting = false;
            Click += (s, e) => GetLinkExecute();
        }

		public bool IsPosting
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => isPosting;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value)
				{
					// Fixing the current size keeps the button from shrinking to the 16-pixel
					// spinner while the post runs.
					Width = ActualWidth;
					Height = ActualHeight;

					// The padding is kept here and put back once posting ends.
					storedMargin = Padding;

					Content = new ProgressRing()
					{
						IsActive = true,
						Width = 16,
						Height = 16,
						Foreground = Brushes.Black,
						Padding = new Thickness(0)
					};
				}
				else
				{
					Content = new StackPanel()
					{
						Orientation = System.Windows.Controls.Orientation.Horizontal
					}
					.WithChildren(new Image()
					{
						Source = new BitmapImage(new Uri("pack://application:,,,/ZenreVex;component/Resources/Icons/AltaNor/HandView/link-ico.png", UriKind.Absolute)),
						Width = 15,
						Height = 15
					}.AlignLeftCenter(), new TextBlock()
					{
						Text = PropertiesHelper<Properties.Common>.GetValue("GetLink").ToUpper(),
						Foreground = Brushes.Black,
						FontSize = HandPlotView.ButtonsFont.FontSize
					}.WithMargin(left: 8).AlignLeftCenter());

					// During the constructor's call nothing has been stored yet, so the padding
					// set there stays.
					if (!storedMargin.IsDefault())
						Padding = storedMargin;

					// NaN returns the width and height to automatic sizing around the restored
					// content.
					Width = double.NaN;
					Height = double.NaN;
				}

				isPosting = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async void GetLinkExecute()
		{
			IsPosting = true;

			try
			{
				// Post returns null when the request fails with a WebException or the answer is
				// blank, so only a real link is opened.
				var url = await HandPostService.Post(hand.HandHistory);

				if (!string.IsNullOrWhiteSpace(url))
					UrlHelper.OpenUrl(url);
			}
			catch (Exception)
			{
				// A failed post leaves no link to open; the button returns to its link state.
			}
			finally
			{
				// This runs after success, failure or a blank answer alike, so the spinner is
				// always replaced by the link content.
				IsPosting = false;
			}
		}
	}

    public class HandPlotShowdownView : StackPanel
    {
        private readonly HandPlotInfo hand;
        private readonly HandPlotOptions options;
        private readonly IHandPlotViewStateObserver backofficeObserver;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandPlotShowdownView(HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver backofficeObserver)
        {
            this.hand = hand;
            this.options = options;
            this.backofficeObserver = backofficeObserver;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Populate()
        {
            Children.Add(new TextBlock()
            {
                Text = (hand.Showdown.HasShowdown ? "Showdown" : "Result").HandPlotViewLoc().ToUpper()
            }.WithFontOptions(HandPlotView.TitleFont));

            var mainGrid = new Grid().WithMargin(top: 12);
            mainGrid.AddColumn();
            Children.Add(mainGrid);
            mainGrid.AddColumn();
            // Players fill the grid two per row, and a new row starts at each even index. Player i
            // therefore sits in column i % 2 of row i / 2.
            for (var i = 0; i < hand.Showdown.PlayerResults.Count; i++)
            {
                var player = hand.Showdown.PlayerResults[i];

                if (i % 2 == 0)
                    mainGrid.AddRow();

                var border = new Border();
                mainGrid.AddChild(border, column: i % 2, row: mainGrid.RowDefinitions.Count - 1);

                // Only the lines between cells are drawn. With three players, player 0 gets a
                // right and a bottom line, player 1 only a left line, and player 2 a top and a
                // right line. A lone player gets none.
                border.BorderThickness = new Thickness(
                    left: i % 2 == 0 ? 0 : 1,
                    top: i / 2 == 0 ? 0 : 1,
                    right: i % 2 == 1 || hand.Showdown.PlayerResults.Count == 1 ? 0 : 1,
                    bottom: i + 2 >= hand.Showdown.PlayerResults.Count ? 0 : 1);

                border.BorderBrush = "#2F2F2F".ToBrush();
                // Padding keeps the content away from the inner lines. The outer left, top and
                // bottom edges get no padding.
                border.Padding = new Thickness(
                    left: i % 2 == 0 ? 0 : 23,
                    top: i / 2 == 0 ? 0 : 20,
                    right: i % 2 == 1 ? 0 : 20,
                    bottom: i + 2 >= hand.Showdown.PlayerResults.Count ? 0 : 20);

                var childPanel = new StackPanel();

                border.Child = childPanel;

                PopulatePlayerPanel(player, childPanel);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private StackPanel PopulatePlayerPanel(PlayerResultHandPlotInfo player, StackPanel panel)
        {
            TextBlock nicknameBlock;
            var contentPanel = panel;

			bool isHighlighted = false;
            // When cards are shown, the panel turns horizontal: the cards go on the left, and the
            // texts go into a nested stack on their right.
            if (player.HasKnownCards)
            {
                panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                panel.AddChild(HandPlotView.CreateCardsView(player.PocketCards).WithMargin(top: 5)).AlignLeftTop();

                contentPanel = panel.AddChild(new StackPanel()).WithMargin(left: 8);
            }

			isHighlighted = options.HighlightedPlayer == player.Nickname;
			nicknameBlock = contentPanel.AddChild(new TextBlock()
			{
				Text = player.Nickname
			}).WithFontOptions(isHighlighted ? HandPlotView.HighlitedNicknameFont : HandPlotView.SecondaryTextFont);

			// The highlighted player has nothing to select. Clicking any other nickname reports
			// that player to the observer.
			if (!isHighlighted)
			{
				nicknameBlock.MouseLeftButtonDown += (s, e) => backofficeObserver.OnPlayerHighlighted(player.Nickname);
				nicknameBlock.Cursor = Cursors.Hand;
			}

			if (player.HandValue.HasValue)
            {
                contentPanel.AddChild(new TextBlock()
                {
                    Text = player.HandValue.ToString().HandPlotViewLoc()
                }.WithFontOptions(HandPlotView.CaptionFont));
            }

            var winnerStr = (player.IsWinner ? "Won" : "Lost").HandPlotViewLoc();

            // An amount of almost zero leaves the text as just "Won" or "Lost". In big blinds, the
            // absolute amount is divided by the big blind, so 5 won at a 0.5 big blind reads 10
            // bb. Otherwise the currency abbreviation comes before the rounded amount.
            if (!player.AmountWon.IsAlmostZero())
            {
                if (options.AmountsInBigBlinds)
                    winnerStr += " " + (Math.Abs(player.AmountWon) / hand.GameType.BBAmount).RoundAmountInBb().ToInvariantString() + " bb";
                else
                    winnerStr += " " + hand.Currency.ToAbbreviation() + Math.Abs(player.AmountWon).Rounded().ToInvariantString();
            }

            contentPanel.AddTextBlock(winnerStr).WithFontOptions(player.IsWinner ? HandPlotView.WonTextFont : HandPlotView.LostTextFont);

            // Only the text blocks directly in the content stack get a line height of their font
            // size plus 5. The cards view beside them is left untouched.
            foreach (TextBlock textBlock in contentPanel.Children.OfType<TextBlock>())
            {
                textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
                textBlock.LineHeight = textBlock.FontSize + 5;
            }

            // This returns the outer panel even when the texts went into the nested stack.
            return panel;
        }
    }

    public class HandPlotTextButton : Button
    {
        private readonly HandPlotInfo hand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandPlotTextButton(HandPlotInfo hand)
        {
            this.hand = hand;
            Background = Brushes.White;
            Padding = new Thickness(12, 6, 12, 6);
            HorizontalAlignment = HorizontalAlignment.Left;
            Content = new TextBlock
            {
                Text = PropertiesHelper<Properties.Common>.GetValue("HandHistory").ToUpper(),
                Foreground = Brushes.Black,
                FontSize = HandPlotView.ButtonsFont.FontSize
            };
            Click += (s, e) => Execute();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Execute()
        {
            Workflow.GetOrThrow<IShowHandHistoryService>().ShowHandHistory(hand.HandHistory, false);
            ClipboardHelper.Copy(hand.HandHistory);
        }
    }
}
