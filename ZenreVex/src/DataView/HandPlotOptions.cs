namespace ZenreVex.DataView
{
    /// <summary>
    /// How a hand plot is drawn; shared by its sections, so a change shows after the plot is
    /// rebuilt.
    /// </summary>
    public class HandPlotOptions
    {
        public string HighlightedPlayer { get; set; }

        public bool AmountsInBigBlinds { get; set; }

        public bool IsExpandedView { get; set; }
    }
}
