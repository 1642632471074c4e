using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	/// <summary>
	/// Where the licence server is and the user's serial key.
	/// </summary>
	[ProtoContract]
	public class ConfigLicense : SingleFileObject<ConfigLicense>
	{
		private static ConfigLicense instance;
		public static ConfigLicense I => instance ?? (instance = new ConfigLicense().Load());

		[ProtoMember(1)]
		public string ServerHost = "127.0.0.1";

		[ProtoMember(2)]
		public int ServerPort = 47810;

		/// <summary>
		/// Null or blank without a serial key.
		/// </summary>
		[ProtoMember(3)]
		public string SerialKey;

		/// <summary>
		/// Where the installer of a new version is downloaded from until the licence server names
		/// another place.
		/// </summary>
		[ProtoMember(4)]
		public string DownloadUrl = "http://127.0.0.1/download/CalsaLiaSetup.exe";
	}
}
