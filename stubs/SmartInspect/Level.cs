// Stand-in for SmartInspect's Gurock.SmartInspect.Level (SmartInspect is served by no registry).
namespace Gurock.SmartInspect
{
    /// <summary>
    /// How serious a log entry is, least serious first.
    /// </summary>
    public enum Level
    {
        Message,
        Warning,
        Error,
        Fatal
    }
}
