// Stand-in for SmartInspect's Gurock.SmartInspect.SiAuto (SmartInspect is served by no registry).
namespace Gurock.SmartInspect
{
    /// <summary>
    /// The process-wide logger and its default session. Si writes nothing until it is given
    /// Connections and Enabled.
    /// </summary>
    public static class SiAuto
    {
        public static readonly SmartInspect Si = new SmartInspect("Auto");

        public static readonly Session Main = new Session(Si, "Main");
    }
}
