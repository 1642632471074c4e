// Stand-in for SmartInspect's log file rotation (SmartInspect is served by no registry).
namespace Gurock.SmartInspect
{
    /// <summary>
    /// How often the file protocol starts a new log file.
    /// </summary>
    internal enum FileRotate
    {
        None,
        Hourly,
        Daily,
        Weekly,
        Monthly
    }
}
