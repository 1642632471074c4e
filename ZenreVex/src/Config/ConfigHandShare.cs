using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	/// <summary>
	/// Where shared hands are posted.
	/// </summary>
	[ProtoContract]
	public class ConfigHandShare : SingleFileObject<ConfigHandShare>
	{
		private static ConfigHandShare instance;
		public static ConfigHandShare I => instance ?? (instance = new ConfigHandShare().Load());

		/// <summary>
		/// Address the hand histories are posted to.
		/// </summary>
		[ProtoMember(1)]
		public string ServerUrl = "http://127.0.0.1:8765/hands/";
	}
}
