using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Top of the hand plot: whether the hand is a cash game or a tournament, and its big blind.
    /// </summary>
    public class HandPlotHeaderView : StackPanel
    {
        private readonly HandPlotInfo hand;

        public HandPlotHeaderView(HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver backofficeObserver)
        {
            this.hand = hand;
        }

        public void Populate()
        {
            Children.Clear();

            this.AddChild(new TextBlock
            {
                Text = (hand.GameType.IsTourney ? "Tournament" : "Cash Game").HandPlotViewLoc().ToUpper()
            }.WithFontOptions(HandPlotView.TitleFont));

            // Tournament blinds are chips, written without a currency.
            string bigBlind = hand.GameType.IsTourney
                ? hand.GameType.BBAmount.ToInvariantString()
                : hand.Currency.ToAbbreviation() + hand.GameType.BBAmount.ToInvariantString();
            this.AddChild(new TextBlock
            {
                Text = "Big Blind".HandPlotViewLoc() + " " + bigBlind
            }.WithFontOptions(HandPlotView.CaptionFont)).WithMargin(top: 4);
        }
    }
}
