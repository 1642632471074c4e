using System.IO;
using Common;
using ProtoBuf;

namespace ZenreVex.Database
{
    [System.Serializable]
    [ProtoContract]
    public class ConfigDbServer : SingleFileObject<ConfigDbServer>, IConnectionProvider
    {
        private static ConfigDbServer _instance;
        public static ConfigDbServer I => _instance ?? (_instance = new ConfigDbServer().Load());

	    /// <summary>
	    /// Has no ProtoMember, so it is not stored; Load rebuilds it, and it stays null until Load
	    /// runs.
	    /// </summary>
	    public ServerConnection BundledServerConnection;

        [ProtoMember(1)]
        public string BundledServerDatabaseName = "calsalia";

		[ProtoMember(2)]
		public bool IsUsingCustomServer;

	    [ProtoMember(3)]
	    public ServerConnection CustomServerConnection;

	    [ProtoMember(4)]
	    public string CustomServerDatabaseName { get; set; }

	    [ProtoMember(5)]
	    public string CustomDataDirectory;

	    /// <summary>
	    /// The port the bundled server is started on, and as whom the program connects to it:
	    /// BundledServerConnection is made of them on each run.
	    /// </summary>
	    [ProtoMember(6)]
	    public int BundledServerPort = 5433;

	    [ProtoMember(7)]
	    public string BundledServerUser = "postgres";

	    [ProtoMember(8)]
	    public string BundledServerPassword = "";

	    public ServerConnection ServerConnection => IsUsingCustomServer ? CustomServerConnection : BundledServerConnection;

	    public string DatabaseName => IsUsingCustomServer ? CustomServerDatabaseName : BundledServerDatabaseName;

	    public string DataDirectory
	    {
			get {
				// The custom directory is used only if it is not blank and its path root exists; a
				// custom path on a drive that is not present falls back to the folder under
				// application data.
				return !string.IsNullOrWhiteSpace(CustomDataDirectory) && Directory.Exists(System.IO.Path.GetPathRoot(CustomDataDirectory))
					? CustomDataDirectory
					: $"{(global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.ApplicationData))}\\CalsaLia\\h2ndb";
		    }

	    }



        public override ConfigDbServer Load()
        {
            // For people who are updating to the new version:
            // move the file to the new location
            string pathOld = global::System.Environment.CurrentDirectory + "\\Config\\DbServer.cg";

            // Moves only when no file is at Path yet, so existing settings there are never
            // overwritten by the old file.
            if (File.Exists(pathOld) && !File.Exists(Path))
            {
                File.Move(pathOld, Path);
            }

            // Runs before the connection is built, so the connection uses the port, user and
            // password present after loading.
            base.Load();
            // The bundled server runs on this machine.
            BundledServerConnection = new ServerConnection { Host = "localhost", Port = BundledServerPort, User = BundledServerUser, Password = BundledServerPassword };
            return this;
        }

		public ConfigDbServer SetCustomServer(ServerConnection serverConnection, string databaseName)
	    {
		    IsUsingCustomServer = true;
		    CustomServerConnection = serverConnection;
		    CustomServerDatabaseName = databaseName;

		    return this;
	    }
    }
}
