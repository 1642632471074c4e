using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Copies objects through protobuf-net: only their proto members are copied.
    /// </summary>
    public class ObjectCopierProto
    {
        public T Clone<T>(T obj) where T : class
        {
            return obj.CloneByProto();
        }
    }
}
