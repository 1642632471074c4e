namespace ZenreVex
{
    /// <summary>
    /// Registered in Workflow for the stat pages and HUD views that resolve it; nothing in the
    /// first commit reads a member of it.
    /// </summary>
    public class PreflopChartsDetectionManager
    {
    }
}
