using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// The main log session of Common, for code below ZenreVex's LogSessions; it writes through the
    /// same SmartInspect logger, under the same session name as LogSessions.Main.
    /// </summary>
    public static class Logger
    {
        public static readonly SessionAdvanced Main = new SessionAdvanced(SiAuto.Si, "Main");
    }
}
