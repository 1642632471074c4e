using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Manual import settings: how many months back hands are imported (0 for all) and the
    /// directory imported last.
    /// </summary>
    [ProtoContract]
    [Config]
    public class ConfigImport : SingleFileObject<ConfigImport>
    {
        [ProtoMember(1)]
        public int LastMonthsToImport;

        [ProtoMember(2)]
        public string LastImportDirectory;

        static ConfigImport _instance;

        public static ConfigImport I => _instance ?? (_instance = new ConfigImport().Load());
    }
}
