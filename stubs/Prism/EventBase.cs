// Stand-in for Prism 4's Microsoft.Practices.Prism.Events (Prism 4 is served by no registry).
namespace Microsoft.Practices.Prism.Events
{
    public abstract class EventBase
    {
    }
}
