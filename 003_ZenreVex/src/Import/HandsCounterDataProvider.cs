namespace ZenreVex.Import
{
    /// <summary>
    /// The hand counts that the HUD's hands counter cells show.
    /// </summary>
    public class HandsCounterDataProvider
    {
    }
}
