using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved badge that a player earns when its statistical expression holds.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Badge : MultiEntity
	{
	}
}
