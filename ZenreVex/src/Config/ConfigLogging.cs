using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	/// <summary>
	/// Which of the detailed log channels write: HUD (with every table and player session),
	/// auto import, database and PokerMaster. All are off until the user turns them on.
	/// </summary>
	[ProtoContract]
	[Config]
	[ViewModel(typeof(ConfigLogginViewModel))]
	[AutoView]
	public class ConfigLogging : SingleFileObject<ConfigLogging>
	{
		private static ConfigLogging instance;
		public static ConfigLogging I => instance ?? (instance = new ConfigLogging().Load());

		[ProtoMember(1)]
		public bool EnableHudLogging;

		[ProtoMember(2)]
		public bool EnableAutoImportLogging;

		[ProtoMember(3)]
		public bool EnableDatabaseLogging;

		[ProtoMember(4)]
		public bool IsPokerMasterLoggingEnabled;
	}
}
