/*
 * Shows how many hands one player has, as invariant-culture digits. The count is read once when
 * the cell is built and then updated from the provider's HandsCountChanged event. The handler is
 * attached on Loaded and removed on Unloaded, so the cell listens only while it is shown.
 */
using System.Globalization;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hands counter cell: how many stored hands the player is seated in, kept up to date
    /// while hands are auto-imported and the cell is shown.
    /// </summary>
    public class HandsCounterManualView : TextBlock
    {
        private readonly NicknameRoom player;
        private readonly HandsCounterDataProvider handsCounterDataProvider;

        public HandsCounterManualView(HandsCounterCellContent cellContent, NicknameRoom player, StatisticsViewContext context)
        {
            this.player = player;
            handsCounterDataProvider = Workflow.Get<HandsCounterDataProvider>();

            this.WithFontOptions(FontOptions.Default);
            ToolTip = Properties.Poker.Hands;
            SetCount(handsCounterDataProvider.GetHandsCount(player));

            // Subscribing on Loaded and unsubscribing on Unloaded keeps the provider's event from
            // holding a cell that has left the visual tree.
            Loaded += (s, e) => handsCounterDataProvider.HandsCountChanged += OnHandsCountChanged;
            Unloaded += (s, e) => handsCounterDataProvider.HandsCountChanged -= OnHandsCountChanged;
        }

        private void OnHandsCountChanged(NicknameRoom changedPlayer, int count)
        {
            // The event reports counts for all players, so any other player's count is ignored.
            if (Equals(changedPlayer, player))
                DispatcherHelper.InvokeIfNotSTA(() => SetCount(count));
        }

        private void SetCount(int count)
        {
            Text = count.ToString(CultureInfo.InvariantCulture);
        }
    }
}
