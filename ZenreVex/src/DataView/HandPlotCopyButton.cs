using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using Common.Helpers;
using ZenreVex.DataView.Classes;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Shares the hand like the link button, but copies the link to the clipboard instead of
    /// opening it.
    /// </summary>
    public class HandPlotCopyButton : Button
    {
        private readonly HandPlotInfo hand;

        public HandPlotCopyButton(HandPlotInfo hand)
        {
            this.hand = hand;
            Background = Brushes.White;
            Padding = new Thickness(12, 6, 12, 6);
            Content = new TextBlock
            {
                Text = PropertiesHelper<Properties.Common>.GetValue("CopyLink").ToUpper(),
                Foreground = Brushes.Black,
                FontSize = HandPlotView.ButtonsFont.FontSize
            };
            Click += (s, e) => CopyLinkExecute();
        }

        /// <summary>
        /// The button is disabled while the hand is posted; the clipboard is filled only when a
        /// non-blank link comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void CopyLinkExecute()
        {
            IsEnabled = false;

            var url = await HandPostService.Post(hand.HandHistory);

            if (!string.IsNullOrWhiteSpace(url))
                ClipboardHelper.Copy(url);

            IsEnabled = true;
        }
    }
}
