using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	/// <summary>
	/// The first-run updates that have run on this installation (see UpdateFirstRunner).
	/// </summary>
	[ProtoContract]
	public class ConfigUpdates : SingleFileObject<ConfigUpdates>
	{
		private static ConfigUpdates instance;
		public static ConfigUpdates I => instance ?? (instance = new ConfigUpdates().Load());

		/// <summary>
		/// Class names of the updates, as Update3_1_17.
		/// </summary>
		[ProtoMember(1)]
		public HashSet<string> RunUpdates = new HashSet<string>();
	}
}
