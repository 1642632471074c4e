using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// When a hand gets a note icon: only hands that reached showdown, or every hand, and only
    /// pots of at least MinPotSizeToShowInBB big blinds.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigNotesIconViewModel))]
    public class ConfigNotesIcon : SingleFileObject<ConfigNotesIcon>
    {
        [ProtoMember(1, IsRequired = true)]
        public bool ToShowOnlyWithShowdown = true;

        [ProtoMember(2, IsRequired = true)]
        public double MinPotSizeToShowInBB = 10;

        static ConfigNotesIcon _instance;

        public static ConfigNotesIcon I => _instance ?? (_instance = new ConfigNotesIcon().Load());
    }
}
