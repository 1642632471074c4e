namespace ZenreVex.Common
{
    /// <summary>
    /// Receives the rendered size of the element it is attached to through ActualSizeHelper.
    /// </summary>
    public interface IActualSizeObserver
    {
        double ActualWidth { get; set; }

        double ActualHeight { get; set; }
    }
}
