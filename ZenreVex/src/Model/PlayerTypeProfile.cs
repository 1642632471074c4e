using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved profile that sorts players into types by their statistics.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PlayerTypeProfile : MultiEntity
	{
	}
}
