/*
 * Declares an empty class in the telemetry namespace, with no members.
 */
namespace ZenreVex.Telemetry
{
    public class SessionMetrics
    {
    }
}
