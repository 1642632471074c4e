using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved alias that joins several player accounts under one name.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PlayerAlias : MultiEntity
	{
	}
}
