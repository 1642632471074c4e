using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The colour markers the user can put on players.
    /// </summary>
    [ProtoContract]
    public class ConfigColorMarkers : SingleFileObject<ConfigColorMarkers>
    {
        static ConfigColorMarkers _instance;
        public static ConfigColorMarkers I => _instance ?? (_instance = new ConfigColorMarkers().Load());

        [ProtoMember(1, OverwriteList = true)]
        public List<ColorMarker> ColorMarkers = new List<ColorMarker>();
    }
}
