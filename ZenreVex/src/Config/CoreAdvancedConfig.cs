using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	/// <summary>
	/// Advanced settings.
	/// </summary>
	[ProtoContract]
	public class CoreAdvancedConfig : SingleFileObject<CoreAdvancedConfig>
	{
		private static CoreAdvancedConfig instance;
		public static CoreAdvancedConfig I => instance ?? (instance = new CoreAdvancedConfig().Load());

		/// <summary>
		/// A locked HUD's menu, dragged on one table, moves on the other tables too, by the same
		/// share of the table area.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public bool IsHudLockMovingToTableArea = true;
	}
}
