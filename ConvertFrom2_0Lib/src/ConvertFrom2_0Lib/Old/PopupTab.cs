using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// One tab of a 2.0 HUD or popup: its title and the stats tables on it, top to bottom.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PopupTab
	{
		[ProtoMember(1)]
		public string Name;

		[ProtoMember(2)]
		public List<StatsTable> Tables = new List<StatsTable>();
	}
}
