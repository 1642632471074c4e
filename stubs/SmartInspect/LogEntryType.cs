// Stand-in for SmartInspect's Gurock.SmartInspect.LogEntryType (SmartInspect is served by no registry).
namespace Gurock.SmartInspect
{
    /// <summary>
    /// How a log viewer shows an entry's details.
    /// </summary>
    public enum LogEntryType
    {
        Message,
        Text
    }
}
