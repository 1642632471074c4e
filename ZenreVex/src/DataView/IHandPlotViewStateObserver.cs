namespace ZenreVex.DataView
{
    /// <summary>
    /// Told by the hand plot's sections when the user picks another player to highlight.
    /// </summary>
    public interface IHandPlotViewStateObserver
    {
        void OnPlayerHighlighted(string nickname);
    }
}
