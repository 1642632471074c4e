using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the number of hands played by the player.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandsCounterCellContent : ProtoObject
	{
	}
}
