using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Auto import settings: the folders watched for new hand histories, the folder imported files
    /// are archived to, and import from a second tracker's database.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigAutoImportViewModel))]
    public class ConfigAutoImport : SingleFileObject<ConfigAutoImport>
    {
        [ProtoMember(1, OverwriteList = true)]
        public List<string> AutoImportFolders = new List<string>();

        [ProtoMember(2)]
        public string ArchiveDirectory;

        [ProtoMember(3)]
        public bool EnableArchive;

        [ProtoMember(4)]
        public bool EnableImportFromSideTracker;

        [ProtoMember(5)]
        public string SideDatabaseName;

        [ProtoMember(6)]
        public ServerConnection SideServerConnection;

        private Import.ISideTrackerDbService sideTrackerService;

        /// <summary>
        /// Reads the second tracker's database for auto-import; made when first asked for.
        /// </summary>
        public Import.ISideTrackerDbService SideTrackerService => sideTrackerService ?? (sideTrackerService = Import.SideTrackersHelper.GetSideTrackerService(SideServerConnection, SideDatabaseName));

        public void ResetSideTrackerService()
        {
            sideTrackerService = null;
        }

        static ConfigAutoImport _instance;

        public static ConfigAutoImport I => _instance ?? (_instance = new ConfigAutoImport().Load());
    }
}
