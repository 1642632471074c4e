using System;
using ProtoBuf;

namespace ZenreVex.Common
{
	/// <summary>
	/// Background settings of a stats table cell; stored inside background templates.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class CellBackground
	{
		/// <summary>
		/// A cell with no background of its own: a transparent one.
		/// </summary>
		public static CellBackground Default = new CellBackground { Background = "Transparent" };

		/// <summary>
		/// A colour string such as "Transparent" or "#FF303030".
		/// </summary>
		[ProtoMember(1)]
		public string Background;
	}
}
