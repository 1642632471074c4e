using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	/// <summary>
	/// Replayer settings.
	/// </summary>
	[ProtoContract]
	public class ConfigReplayer : SingleFileObject<ConfigReplayer>
	{
		private static ConfigReplayer instance;
		public static ConfigReplayer I => instance ?? (instance = new ConfigReplayer().Load());

		/// <summary>
		/// The replayer's HUD and the HUD at the tables share their saved positions and follow
		/// each other's moves.
		/// </summary>
		[ProtoMember(1)]
		public bool SynscronizeHUDWithRealGame;
	}
}
