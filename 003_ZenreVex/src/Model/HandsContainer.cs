using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Stat page item content listing the player's hands.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandsContainer : ProtoObject
	{
	}
}
