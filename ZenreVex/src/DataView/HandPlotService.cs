using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Opens the hand plot window of a hand shown in a HandView, seen from the player in focus.
    /// </summary>
    public static class HandPlotService
    {
        public static void OpenFromHandViewProps(HandViewProps props)
        {
            var viewModel = new HandPlotViewModel
            {
                HandPlot = HandPlotInfo.FromHand(props.Hand),
                Options = new HandPlotOptions
                {
                    HighlightedPlayer = props.PlayerInFocus,
                    AmountsInBigBlinds = (props.Config ?? ConfigHandView.I).AmountInBB,
                },
            };
            new HandPlotWindow { DataContext = viewModel }.Show();
        }
    }
}
