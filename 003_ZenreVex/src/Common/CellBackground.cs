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
	}
}
