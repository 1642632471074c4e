using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the value of the entity of type T whose id is EntityId.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatCellContent<T> : StatCellContent
		where T : MultiEntity
	{
	}
}
