using Common;

namespace ZenreVex.Config
{
	[System.Serializable]
	[ProtoBuf.ProtoContract]
	public class ConfigBetaSerial : SingleFileObject<ConfigBetaSerial>
	{
		#region static

		private static ConfigBetaSerial instance;
		public static ConfigBetaSerial I => instance ?? (instance = new ConfigBetaSerial().Load());

		#endregion

		#region Properties

		[ProtoBuf.ProtoMember(1)]
		public string BetaSerial;

		#endregion
	}
}
