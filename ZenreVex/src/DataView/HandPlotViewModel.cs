namespace ZenreVex.DataView
{
    /// <summary>
    /// What HandPlotWindow shows: the plot of one hand and how it is drawn.
    /// </summary>
    public class HandPlotViewModel
    {
        public HandPlotInfo HandPlot { get; set; }

        public HandPlotOptions Options { get; set; }
    }
}
