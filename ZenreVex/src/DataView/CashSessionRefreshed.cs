using Microsoft.Practices.Prism.PubSubEvents;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Published when a cash session has been rebuilt and its graph loaded again.
    /// </summary>
    public class CashSessionRefreshed : PubSubEvent<CashSessionViewModel>
    {
    }
}
