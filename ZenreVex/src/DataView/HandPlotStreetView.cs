/*
 * Draws one street of a hand plot into a bordered panel. Populate writes the title line, the board
 * when there is one, and a line for each action entry, with CreateActionTextBlock turning each
 * entry into text. Amounts go through FormatAmount, which reads the shared HandPlotOptions and the
 * hand's game type and currency. A click on a nickname that is not highlighted is passed to the
 * observer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One street of the hand plot: its name, starting pot and players, the board, then its actions
    /// one a line, folds in a row as one line.
    /// </summary>
    public class HandPlotStreetView : Border
    {
        private readonly StreetHandPlotInfo street;
        private readonly HandPlotOptions options;
        private readonly HandPlotInfo hand;
        private readonly IHandPlotViewStateObserver backofficeObserver;

        /// <summary>
        /// Only stores its inputs; nothing is drawn until Populate is called.
        /// </summary>
        public HandPlotStreetView(StreetHandPlotInfo street, HandPlotOptions options, HandPlotInfo hand, IHandPlotViewStateObserver backofficeObserver)
        {
            this.street = street;
            this.options = options;
            this.hand = hand;
            this.backofficeObserver = backofficeObserver;
        }

        /// <summary>
        /// Child is replaced by a new panel on each call, so calling again redraws the street from
        /// the current options instead of adding to it.
        /// </summary>
        public void Populate()
        {
            // A line above every street parts it from the section before.
            BorderBrush = "#2F2F2F".ToBrush();
            BorderThickness = new Thickness(0, 1, 0, 0);
            Padding = new Thickness(20);

            var panel = new StackPanel();
            Child = panel;

            var titlePanel = panel.AddChild(new StackPanel { Orientation = Orientation.Horizontal });
            titlePanel.AddChild(new TextBlock
            {
                Text = street.Street.ToString().HandPlotViewLoc().ToUpper()
            }.WithFontOptions(HandPlotView.TitleFont)).AlignLeftCenter();
            titlePanel.AddChild(new TextBlock
            {
                Text = "Pot".HandPlotViewLoc() + " " + FormatAmount(street.Pot, street.PotInBb) + ", " + street.PlayersCount + " " + "Players".HandPlotViewLoc()
            }.WithFontOptions(HandPlotView.CaptionFont)).AlignLeftCenter().WithMargin(left: 12);

            // With a null or empty Board no cards row is added.
            if (!string.IsNullOrEmpty(street.Board))
                panel.AddChild(HandPlotView.CreateCardsView(street.Board)).AlignLeftTop().WithMargin(top: 10);

            foreach (IActionHandPlotInfo action in street.Actions)
                panel.AddChild(CreateActionTextBlock(action)).WithMargin(top: 6);
        }

        /// <summary>
        /// A run of folds becomes one secondary-styled count line. Any other entry is treated as a
        /// single action: its nickname, its action name, and its amount when there is one.
        /// </summary>
        private TextBlock CreateActionTextBlock(IActionHandPlotInfo action)
        {
            if (action is MultipleFoldsActionHandPlotInfo folds)
            {
                return new TextBlock
                {
                    Text = folds.FoldsCount + " " + (folds.FoldsCount == 1 ? "Fold" : "Folds").HandPlotViewLoc()
                }.WithFontOptions(HandPlotView.SecondaryTextFont);
            }

            // Any entry that is not a run of folds is taken to be a single action.
            var single = (SingleActionHandPlotInfo)action;
            var textBlock = new TextBlock().WithFontOptions(HandPlotView.TextFont);

            // As in the showdown, a click on a nickname not yet highlighted highlights that player.
            bool isHighlighted = options.HighlightedPlayer == single.Nickname;
            var nicknameRun = new Run(single.Nickname).WithFontOptions(isHighlighted ? HandPlotView.HighlitedNicknameFont : HandPlotView.SecondaryTextFont);
            if (!isHighlighted)
            {
                // The handler only tells the observer; this view does not restyle the nickname
                // itself.
                nicknameRun.MouseLeftButtonDown += (s, e) => backofficeObserver.OnPlayerHighlighted(single.Nickname);
                nicknameRun.Cursor = Cursors.Hand;
            }
            textBlock.Inlines.Add(nicknameRun);

            // CallBBV1 is a call in every respect but statistics.
            ActionTypes type = single.Type == ActionTypes.CallBBV1 ? ActionTypes.Call : single.Type;
            string actionText = " " + type.ToString().HandPlotViewLoc().ToLower();
            // Actions whose amount is almost zero show only the action name.
            if (!single.Amount.IsAlmostZero())
                actionText += " " + FormatAmount(single.Amount, single.AmountInBb);
            textBlock.Inlines.Add(new Run(actionText));

            return textBlock;
        }

        /// <summary>
        /// Three cases. In big blinds mode, the precomputed amountInBb gets a bb suffix whatever
        /// the game type. Otherwise tournament chips are rounded and shown without a currency, and
        /// cash amounts get the currency abbreviation and Rounded(2).
        /// </summary>
        private string FormatAmount(double amount, double amountInBb)
        {
            if (options.AmountsInBigBlinds)
                return amountInBb.RoundAmountInBb().ToInvariantString() + " bb";
            return hand.GameType.IsTourney
                ? amount.Rounded().ToInvariantString()
                : hand.Currency.ToAbbreviation() + amount.Rounded(2).ToInvariantString();
        }
    }
}
