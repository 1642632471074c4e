using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// The loaded entities the editors work on, as registered in Workflow.
    /// </summary>
    public class ClientEngine
    {
        public static ClientEngine Engine { get; } = new ClientEngine();

        public Repository<Filter> FilterRepository => Workflow.GetOrThrow<Repository<Filter>>();
    }
}
