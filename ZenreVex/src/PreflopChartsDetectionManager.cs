namespace ZenreVex
{
    /// <summary>
    /// Resolved from Workflow by the stat pages; nothing reads a member of it.
    /// </summary>
    public class PreflopChartsDetectionManager
    {
    }
}
