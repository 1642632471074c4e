using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing one of the built-in player values rather than a filter stat.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class SystemStatCellContent : ProtoObject
	{
	}
}
