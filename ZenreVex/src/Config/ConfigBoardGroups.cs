using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The board-texture groups chosen for each street, stored as filter group ids.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigBoardGroupsViewModel))]
    public class ConfigBoardGroups : SingleFileObject<ConfigBoardGroups>
    {
        /// <summary>
        /// OverwriteList makes a loaded list replace this empty default instead of being appended
        /// to it.
        /// </summary>
        [ProtoMember(1, OverwriteList = true)]
        public List<int> FlopGroups = new List<int>();

        [ProtoMember(2, OverwriteList = true)]
        public List<int> TurnGroups = new List<int>();

        [ProtoMember(3, OverwriteList = true)]
        public List<int> RiverGroups = new List<int>();

        static ConfigBoardGroups _instance;

        public static ConfigBoardGroups I => _instance ?? (_instance = new ConfigBoardGroups().Load());
    }
}
